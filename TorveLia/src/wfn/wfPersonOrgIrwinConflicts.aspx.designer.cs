namespace TorveLia.wfn
{
    public partial class wfPersonOrgIrwinConflicts
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.Label lblHdr;
        protected global::System.Web.UI.WebControls.HiddenField hfPersonID;
        protected global::System.Web.UI.WebControls.Panel pnlNoIrwin;
        protected global::System.Web.UI.WebControls.Panel pnlIrwin;
        protected global::System.Web.UI.UpdatePanel updtUnresolved;
        protected global::System.Web.UI.WebControls.GridView grdUnresolved;
        protected global::System.Web.UI.WebControls.Panel pnlPaging;
        protected global::System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected global::System.Web.UI.WebControls.DropDownList ddlPage;
        protected global::System.Web.UI.WebControls.Label lblPages;
        protected global::System.Web.UI.WebControls.LinkButton lnkNext;
        protected global::System.Web.UI.WebControls.Panel pnlPageSize;
        protected global::System.Web.UI.WebControls.Label lblPageSize;
        protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
        protected global::System.Web.UI.WebControls.Panel pnlResolutionDialog;
        protected global::System.Web.UI.WebControls.LinkButton lnkPerson;
        protected global::System.Web.UI.WebControls.Label labelFirstName;
        protected global::System.Web.UI.WebControls.Label lblNameFirst_Right;
        protected global::System.Web.UI.WebControls.Label lblFirstName;
        protected global::System.Web.UI.WebControls.Label labelLastName;
        protected global::System.Web.UI.WebControls.Label lblNameLast_Right;
        protected global::System.Web.UI.WebControls.Label lblLastName;
        protected global::System.Web.UI.WebControls.Label labelMiddleName;
        protected global::System.Web.UI.WebControls.Label lblNameMiddle_Right;
        protected global::System.Web.UI.WebControls.Label lblMiddleName;
        protected global::System.Web.UI.WebControls.Label labelBirthMonthDay;
        protected global::System.Web.UI.WebControls.Label lblBirthMonthDay_Right;
        protected global::System.Web.UI.WebControls.Label lblBirthMonthDay;
        protected global::System.Web.UI.WebControls.Label labelDispatchUnit;
        protected global::System.Web.UI.WebControls.Label lblHomeDispatchUnit_Right;
        protected global::System.Web.UI.WebControls.Label lblDispatchUnit;
        protected global::System.Web.UI.WebControls.Label labelProviderUnit;
        protected global::System.Web.UI.WebControls.Label lblProviderUnit_Right;
        protected global::System.Web.UI.WebControls.Label lblProviderUnit;
        protected global::System.Web.UI.WebControls.Label labelHomeUnit;
        protected global::System.Web.UI.WebControls.Label lblHomeUnit_Right;
        protected global::System.Web.UI.WebControls.Label lblHomeUnit;
        protected global::System.Web.UI.WebControls.Label lblParentIrwinRID_Right;
        protected global::System.Web.UI.WebControls.HiddenField hiddenConflictIRWINRID;
        protected global::System.Web.UI.WebControls.Label lblResourceSOR_Right;
        protected global::System.Web.UI.WebControls.HiddenField hiddenConflictResourceSOR;
        protected global::System.Web.UI.WebControls.Label lblManagerContactInfo_Right;
        protected global::System.Web.UI.WebControls.Label lblIsValid_Right;
        protected global::System.Web.UI.WebControls.Label lblIsQuarantined_Right;
        protected global::System.Web.UI.WebControls.Button btnViewQualEx;
        protected global::System.Web.UI.WebControls.RadioButtonList rblAddToIRWIN;
        protected global::System.Web.UI.WebControls.Button btnResolved;
        protected global::System.Web.UI.WebControls.Button btnHold;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label lblCapExpInfo;
        protected global::System.Web.UI.WebControls.Label lblCounter1;
    }
}
