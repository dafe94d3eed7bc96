namespace TorveLia
{
    public partial class About
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.Label lblProgramVersion;
        protected global::System.Web.UI.WebControls.Label lblDatabaseVersion;
        protected global::System.Web.UI.WebControls.Label lblIncompatibleVersion;
        protected global::System.Web.UI.WebControls.Label lblIRWINConnection;
        protected global::System.Web.UI.WebControls.Label lblIRWINEnvironment;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl rossConnection;
        protected global::System.Web.UI.WebControls.Label lblROSSConnection;
        protected global::System.Web.UI.WebControls.Label lblPersonsCount;
        protected global::System.Web.UI.WebControls.Label lblRossPersonsCount;
        protected global::System.Web.UI.WebControls.PlaceHolder phDatabaseDetails;
        protected global::System.Web.UI.WebControls.Label lblSQLVersion;
        protected global::System.Web.UI.WebControls.Label lblDatabaseSize;
        protected global::System.Web.UI.WebControls.LinkButton btnDownloadFileTest;
    }
}
