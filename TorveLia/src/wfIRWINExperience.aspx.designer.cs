namespace TorveLia
{
    public partial class wfIRWINExperience
    {
        protected global::System.Web.UI.WebControls.MultiView mvFilter;

        protected global::System.Web.UI.WebControls.View viewImportFile;

        protected global::System.Web.UI.WebControls.PlaceHolder phResults;

        protected global::System.Web.UI.WebControls.Label lblRecordCount;

        protected global::System.Web.UI.WebControls.Button btnImportFromIRWIN;
    }
}
