/*
 * Renders the blog footer: it reads the "foot" setting from the BlogInfo singleton and writes its
 * text inside nested div elements with ids "footer" and "innerFooter", then renders any child
 * controls after it.
 */
namespace WELLEVAN.Control
{
    using WELLEVAN.Data;
    using WELLEVAN.Entity;
    using System.ComponentModel;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    [Designer(typeof(EmptyDesigner))]
    public class Foot : System.Web.UI.Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            BlogInfo info = BlogInfo.Instance();
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "footer");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "innerFooter");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            // Write emits Value1 as-is, so markup stored in the setting reaches the page as HTML.
            writer.Write(info.GetSetting("foot").Value1);
            writer.RenderEndTag();
            writer.RenderEndTag();
            base.Render(writer);
        }
    }
}
