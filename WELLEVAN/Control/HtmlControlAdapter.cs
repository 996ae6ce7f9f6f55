/*
 * Renders the adapted control through RewriteFormHtmlTextWriter2, so its name and id are written
 * as its ID.
 */
using System.Web.UI;
using System.Web.UI.Adapters;

namespace WELLEVAN.Control
{
    public class HtmlControlAdapter : ControlAdapter
    {
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(new RewriteFormHtmlTextWriter2(writer,this.Control));
        }
    }
}
