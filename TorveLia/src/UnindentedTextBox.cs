using System.Web.UI;
using System.Web.UI.WebControls;

namespace TorveLia
{
    /// <summary>
    /// Every asp:TextBox of the site's markup (tagMapping in web.config): Mono's multi-line TextBox writes a line
    /// break after its opening tag, and the writer's indent after it would become part of the text, so it renders at no indent.
    /// </summary>
    public class UnindentedTextBox : TextBox
    {
        protected override void Render(HtmlTextWriter writer)
        {
            int indent = writer.Indent;
            writer.Indent = 0;
            base.Render(writer);
            writer.Indent = indent;
        }
    }
}
