namespace TorveLia
{
    public partial class NationalNews
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lblNews;
    }
}
