/*
 * Shows the monthly article archive as a side panel. PanelArchive fixes its title, and when markup
 * gives no template it uses DefaultArchiveTemplate. That template builds the list as literal HTML
 * from the cached archive entries, one list item per month. Each item's link text shows the month
 * and article count. The date URL goes into the onclick handler rather than the href.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using WELLEVAN.Entity;
using System.Collections.Generic;

namespace WELLEVAN.Control
{
    public class PanelArchive : PanelModule
    {
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(DefaultArchiveTemplate))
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
                // The title is a fixed string; a value passed to the setter reaches the base but
                // the getter never returns it.
                return "随笔归档";
            }
            set
            {
                base.Title = value;
            }
        }

        protected override void CreateChildControls()
        {
            // The fallback is set before the base call, so the base always has a template to use.
            if (this.ItemTemplate == null)
                ItemTemplate = new DefaultArchiveTemplate();
            base.CreateChildControls();
        }

    }
    public class DefaultArchiveTemplate : ITemplate
    {
        public void InstantiateIn(System.Web.UI.Control container)
        {
            container.Controls.Add(new LiteralControl("<ul>"));
            // When the cache returns null, the output is an empty "<ul></ul>".
            IList<Archive> archives = WELLEVAN.Data.Cacher.GetArticleArchive();
            if (archives != null)
            {
                string format;
                foreach (Archive archive in archives)
                {
                    container.Controls.Add(new LiteralControl("<li>"));
                    // The href does nothing, so navigation depends on the onclick script, which
                    // receives ArticleDateUrl's result for the "yyyy-MM" key. The link text is the
                    // month in yyyy年MM月 form followed by the count in brackets, e.g. "(5)" for
                    // Count 5.
                    format = string.Format("<a href=\"{0}\"  onclick=\"{1}\">{2}</a>",
                        "javascript:void(0)",
                        WELLEVAN.Web.UrlFormatsProvider.Instance()
                        .ArticleDateUrl(archive.Date.ToString("yyyy-MM")),
                        archive.Date.ToString("yyyy年MM月")+"("+archive.Count.ToString()+")");
                    container.Controls.Add(new LiteralControl(format));
                    container.Controls.Add(new LiteralControl("</li>"));
                }
            }
            container.Controls.Add(new LiteralControl("</ul>"));
        }
    }
}
