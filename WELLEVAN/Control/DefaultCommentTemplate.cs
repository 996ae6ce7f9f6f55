/*
 * Builds the recent-comments sidebar the same way as the article list. It fetches
 * BlogInfo.Instance().RecentCommentList comments, keeps those that pass the comment view check up
 * to that count, and links each one to its article by LogID inside a ul.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;
using WELLEVAN.Entity;
using WELLEVAN.Text;
using WELLEVAN.Data.Business;

namespace WELLEVAN.Control
{
     public class DefaultCommentTemplate : ITemplate
    {
        public void InstantiateIn(System.Web.UI.Control container)
        {

            container.Controls.Add(new LiteralControl("<ul>"));
            IList<Comment> data = CommentData.GetTopComment(
                            BlogInfo.Instance().RecentCommentList);
            if (data != null)
            {
                // n scans the list and i counts shown comments, so comments the user may not see
                // are skipped without lowering the number shown.
                for (int i = 0, n = 0; n < data.Count && i < BlogInfo.Instance().RecentCommentList; n++)
                {
                    // 检测用户是否有权查看该文
                    bool canView = WELLEVAN.Web.ViewHelp.checkCommentViewPermission(data[n]);
                    // 如果有权查看，则排入最新评论
                    if (canView)
                    {

                        i++;
                        Comment item = data[n];

                        // Content over 10 characters is cut to its first 9 plus "...", so a
                        // 12-character comment stays 12 characters long. The shortened text then
                        // feeds both the link text and the title attribute.
                        if (item.Content.Length > 10)
                        {
                            item.Content = item.Content.Substring(0, 9) + "...";
                        }
                        container.Controls.Add(new LiteralControl("<li>"));
                        string itemContent = string.Format("<a href=\"{3}\" onclick=\"{0}\" title=\"{2}\">{1}</a>",
                            WELLEVAN.Web.UrlFormatsProvider.Instance().ArticleConent(item.LogID),
                            HttpUtility.HtmlEncode(StringHelper.SubStr(15, item.Content)),HttpUtility.HtmlAttributeEncode(item.Content),WELLEVAN.Web.ReWriteUrls.Instance().ArticleConent(item.LogID));
                        container.Controls.Add(new LiteralControl(itemContent));
                        container.Controls.Add(new LiteralControl("</li>"));
                    }
                }
            }
            container.Controls.Add(new LiteralControl("</ul>"));
        }

    }
}
