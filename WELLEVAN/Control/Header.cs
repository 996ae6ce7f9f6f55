/*
 * Renders the blog banner from BlogInfo.Instance(). It writes a div with id blogLogo holding the
 * logo image, then a blog-header div with an H1 title link to the base URL and a blog-desc div
 * with the subtitle. Each AddAttribute applies to the very next RenderBeginTag, so the order of
 * calls decides which element gets which attribute.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

namespace WELLEVAN.Control
{
    [Designer(typeof(EmptyDesigner))]
    public class Header : System.Web.UI.WebControls.WebControl
    {
        protected override void Render(HtmlTextWriter writer)
        {
            BlogInfo bInfo = BlogInfo.Instance();
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "blogLogo");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            HtmlImage logo = new HtmlImage();
            logo.ID = "logo";
            logo.Alt = "Logo";
            logo.Src = bInfo.LogoImage;
            logo.RenderControl(writer);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "blog-header");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "blog-title");
            writer.RenderBeginTag(HtmlTextWriterTag.H1);
            HtmlAnchor anchor = new HtmlAnchor();
            anchor.HRef = bInfo.BaseUrl;
            // InnerText is HTML-encoded when rendered, so the title appears as plain text.
            anchor.InnerText = bInfo.Title;
            anchor.RenderControl(writer);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "blog-desc");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.Write(bInfo.SubTitle);
            writer.RenderEndTag();
            // This closes the blog-header div; the end tag just before it closed blog-desc.
            writer.RenderEndTag();
            // WebControl.Render writes the control's own tag and children after the banner, not
            // around it.
            base.Render(writer);

        }
    }
}
