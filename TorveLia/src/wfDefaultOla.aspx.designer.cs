namespace TorveLia
{
    public partial class wfDefaultOla
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.ValidationSummary vs1;
    }
}
