/*
 * Renders the blog announcement from the BlogInfo instance, read when the control renders. The
 * markup is an outer "announce" div around an "announce-content" div, which holds a date div, a
 * Georgia-font span with the announcement text, and a line break.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace WELLEVAN.Control
{
    [Designer(typeof(EmptyDesigner)),
    ToolboxData("<{0}:Announce runat=server></{0}:Announce>")]    
    public class Announce : System.Web.UI.Control
    {
        protected override void Render(HtmlTextWriter write)
        {
            BlogInfo bInfo = BlogInfo.Instance();
            // When AnnounceShow is 0 nothing is rendered, not even the outer div.
            if (bInfo.AnnounceShow == 0)
                return;
            // AddAttribute and AddStyleAttribute apply only to the next RenderBeginTag, so each
            // attribute call must come directly before its own tag.
            write.AddAttribute(HtmlTextWriterAttribute.Class, "announce");
            write.RenderBeginTag(HtmlTextWriterTag.Div);

            write.AddAttribute(HtmlTextWriterAttribute.Class, "announce-content");
            write.RenderBeginTag(HtmlTextWriterTag.Div);

            write.AddAttribute(HtmlTextWriterAttribute.Class, "announce-time");
            write.RenderBeginTag(HtmlTextWriterTag.Div);
            write.Write(bInfo.AnnounceDate);
            write.RenderEndTag();

            write.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, "Georgia");
            write.RenderBeginTag(HtmlTextWriterTag.Span);
            // The announcement text is converted from UBB markup according to the stored flags.
            write.Write(WELLEVAN.Text.LBSTextHelper.lbsUBB(bInfo.Announce, bInfo.announceUBBFlags));
            write.RenderEndTag();

            write.Write("<br />");
            // RenderEndTag closes tags in reverse order: this line closes the content div, and the
            // next line closes the outer div.
            write.RenderEndTag();
            write.RenderEndTag();
        }
    }
}
