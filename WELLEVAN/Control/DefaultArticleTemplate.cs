/*
 * Builds the recent-articles sidebar as literal markup: an opening ul, one linked li per article
 * the current user may view, then a closing ul. BlogInfo.Instance().RecentArticleList sets both
 * how many articles are fetched and how many are shown, and a null list yields an empty ul.
 */
using System.Collections.Generic;

using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;


using WELLEVAN.Entity;
using WELLEVAN.Text;
using WELLEVAN.Data.Business;

namespace WELLEVAN.Control
{
      public class DefaultArticleTemplate : ITemplate
    {
        public void InstantiateIn(System.Web.UI.Control container)
        {    
            container.Controls.Add(new LiteralControl("<ul>"));
          IList<Article> data = ArticleData.GetTopArticle(BlogInfo.Instance().RecentArticleList);
                if (data != null)
                {
                    // n scans the fetched list while i counts only shown items, so articles the
                    // user may not view don't use up the limit. With five entries, a limit of five
                    // and two failing the check, three items are written.
                    for (int i = 0, n = 0; n < data.Count && i < BlogInfo.Instance().RecentArticleList; n++)
                    {
                        // 检测用户是否有权查看该文
                        bool canView = WELLEVAN.Web.ViewHelp.checkViewPermission(data[n]);
                        // 如果有权查看，则排入最新文章
                        if (canView)
                        {
                            
                            i++;
                            Article item = data[n];
                            container.Controls.Add(new LiteralControl("<li>"));
                            // The link text is the title cut by StringHelper.SubStr(15, …) and
                            // HTML-encoded, while the title attribute holds the full title,
                            // attribute-encoded.
                            string itemContent = string.Format("<a href=\"{0}\" onclick=\"{1}\" title=\"{3}\">{2}</a>",
                                WELLEVAN.Web.ReWriteUrls.Instance().ArticleConent(item.ArticleID),
                                WELLEVAN.Web.UrlFormatsProvider.Instance().ArticleConent(item.ArticleID),
                                HttpUtility.HtmlEncode(StringHelper.SubStr(15, item.Title)), HttpUtility.HtmlAttributeEncode(item.Title));
                            container.Controls.Add(new LiteralControl(itemContent));
                            container.Controls.Add(new LiteralControl("</li>"));
                        }
                    }
                }
                container.Controls.Add(new LiteralControl("</ul>"));
        }

    }
}
