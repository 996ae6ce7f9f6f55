/*
 * Builds the blog's status sidebar as an ASP.NET template. InstantiateIn appends literal HTML
 * lines for the article, comment, user, visitor and online counts, each with a label looked up
 * through lang. It ends with an RSS feed image link built by WriteRssImage. The counts come from
 * BlogInfo and from two application-state entries. The comment, user and visitor lines are anchors
 * whose onclick script comes from UrlFormatsProvider.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using WELLEVAN.Web;

namespace WELLEVAN.Control
{
    public class DefaultStatusTemplate : ITemplate
    {
        #region ITemplate Members

        public void InstantiateIn(System.Web.UI.Control container)
        {
            BlogInfo blog = BlogInfo.Instance();

            // Each line is its own LiteralControl, so the order of the Add calls is the order in
            // which the lines render.
            container.Controls.Add(new LiteralControl(string.Format("{0}:{1}<br>", lang["articles"],
                                                                    blog.ArticleCount)));
            container.Controls.Add(new LiteralControl(string.Format("<a href=\"#\" onclick=\"{2}\">{0}:{1}</a><br>",
                                                                    lang["comments"], blog.CommentCount, UrlFormatsProvider.Instance().Comment())));
            container.Controls.Add(new LiteralControl(string.Format("<a href=\"#\" onclick=\"{2}\">{0}:{1}</a><br>",
                                                                    lang["reg_users"], blog.UserCount, UrlFormatsProvider.Instance().UserList())));
            // The visitor and online values are read from Application state and ToString() is
            // called on them directly, so both keys must already be set before the template is
            // instantiated.
            container.Controls.Add(new LiteralControl(string.Format("<a href=\"#\" onclick=\"{2}\">{0}:{1}</a><br>",
                                                                    lang["visitors"], System.Web.HttpContext.Current.Application["TotalCount"].ToString(), UrlFormatsProvider.Instance().Visitors())));
            container.Controls.Add(new LiteralControl(string.Format("{0}:{1}<br><br>", lang["online_user"],
                                                                    System.Web.HttpContext.Current.Application["OnLine"].ToString())));
            WriteRssImage(container, "/feed.aspx", "Articles RSS Feed", "/styles/default/images/rss_article.png");
        }

        /// <summary>
        /// Fetches the language dictionary on every access; the indexer throws KeyNotFoundException
        /// when a label key such as "articles" is absent.
        /// </summary>
        public Dictionary<String, String> lang
        {
            get { return WELLEVAN.Resources.Language.Instance().getLanguage(); }
        }

        /// <summary>
        /// Writes the anchor and the image as two literals, the second of which closes the anchor.
        /// Only the image path gets the application path prefix: ApplicationPath "/blog" gives src
        /// "/blog/styles/default/images/rss_article.png", while url is written as given.
        /// </summary>
        public void WriteRssImage(System.Web.UI.Control container, string url, string title, string image)
        {
            container.Controls.Add(new LiteralControl(string.Format("<a href=\"{0}\" title=\"{1}\" target=\"_blank\">",
                                                                    url, title)));
            container.Controls.Add(
                new LiteralControl(string.Format("<img src=\"{0}\" class=\"meta-button\" alt=\"{1}\" /></a><br />",
                                                 RequestWrapper.ApplicationPath + image, title)));
        }

        #endregion
    }
}
