/*
 * Shows the latest guest book entries in a side panel. PanelGuestBook gives the panel a fixed
 * title and, when the markup supplies no item template, falls back to DefaultGuestBookTemplate.
 * That template writes a list of up to 10 entries, each linking to the guest book page with
 * shortened text and the full text as its tooltip.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WELLEVAN.Text;
using WELLEVAN.Data;
using WELLEVAN.Entity;
using WELLEVAN.Data.Business;

namespace WELLEVAN.Control
{
    public class PanelGuestBook : PanelModule
    {
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(DefaultGuestBookTemplate))
        ]
        public override ITemplate ItemTemplate
        {
            get
            {
                return base.ItemTemplate;
            }
            set
            {
                base.ItemTemplate = value;
            }
        }
        public override string Title
        {
            get
            {
                // The getter ignores any value passed to the setter, so the heading stays this
                // fixed text.
                return "最新留言";
            }
            set
            {
                base.Title = value;
            }
        }

        protected override void CreateChildControls()
        {
            // The fallback is only assigned when ItemTemplate is null, so a template given in
            // markup takes precedence.
            if (this.ItemTemplate == null)
                ItemTemplate = new DefaultGuestBookTemplate();
            base.CreateChildControls();
        }

    }
    public class DefaultGuestBookTemplate : ITemplate
    {
        public void InstantiateIn(System.Web.UI.Control container)
        {
            container.Controls.Add(new LiteralControl("<ul>"));
            // The newest 10 entries (the list comes newest first).
            List<GuestBook> allGuestBooks = GuestBookData.GetPageGuestBook();
            // When the data call returns entries, 25 entries are cut to the first 10, while 4
            // entries are all kept.
            IList<GuestBook> guestbooks = null;
            // A null list renders an empty list.
            if (allGuestBooks != null)
                guestbooks = allGuestBooks.GetRange(0, Math.Min(10, allGuestBooks.Count));
            if (guestbooks != null)
            {
                string format;
                foreach (GuestBook entity in guestbooks)
                {
                    container.Controls.Add(new LiteralControl("<li>"));
                    // The excerpt is cut from the raw content before it is encoded, so the cut
                    // cannot split an escape such as &amp;.
                    format = string.Format("<a href=\"{0}\" title=\"{2}\">{1}</a>",
                        "/gbook.aspx",HttpUtility.HtmlEncode(StringHelper.SubStr(15,entity.Content)),HttpUtility.HtmlEncode(entity.Content));
                    container.Controls.Add(new LiteralControl(format));
                    container.Controls.Add(new LiteralControl("</li>"));
                }
            }
            container.Controls.Add(new LiteralControl("</ul>"));
        }
    }
}
