namespace TorveLia
{
    public partial class EmailAttachments
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.FileUpload upldFile;
        protected global::System.Web.UI.WebControls.Button btnUploadAttachment;
    }
}
