/*
 * Static helpers that read the act query value after a redirect and put a success message on the
 * page. ShowArticleAction empties a given container and adds a MessageBox for article save, update
 * or delete. The comment and guestbook helpers load Control/message.ascx, set its text and next
 * URL, and add it to the master page's mainWrapper control. They hide the normal content for edit
 * and, in the guestbook case, also for any act other than edit and new. commentForm produces the
 * save and update redirects these helpers react to.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WELLEVAN.Control;
using WELLEVAN.Web;
using WELLEVAN.Web.UI;

namespace WELLEVAN
{
    public class MessageHelp
    {
        public static void ShowArticleAction(System.Web.UI.Control content)
        {
            // With no act, or an act other than save, update or delete, the container is left
            // unchanged.
            if (!String.IsNullOrEmpty(RequestWrapper.GetQueryString("act")))
            {
                string act = RequestWrapper.GetQueryString("act");
                string nexturl = string.Empty;
                if (String.IsNullOrEmpty(RequestWrapper.GetQueryString("id")))
                    nexturl = ReWriteUrls.Instance().ArticleConent(RequestWrapper.GetQueryInt("id"));
                switch (act)
                {
                    case "save":
                        content.Controls.Clear();
                        // Each article message replaces the container's contents and links back to
                        // /default.aspx.
                        content.Controls.Add(new MessageBox(WELLEVAN.Web.UI.MessageType.Success, "新增文章成功", "完成", "[点击立即返回]", "/default.aspx", true));
                        break;
                    case "update":
                        content.Controls.Clear();
                        content.Controls.Add(new MessageBox(WELLEVAN.Web.UI.MessageType.Success, "更新文章成功", "完成", "[点击立即返回]", "/default.aspx", true));
                        break;
                    case "delete":
                        content.Controls.Clear();
                        content.Controls.Add(new MessageBox(WELLEVAN.Web.UI.MessageType.Success, "删除文章成功", "完成", "[点击立即返回]", "/default.aspx", true));
                        break;
                    default:
                        break;
                }
            }
        }

        public static void ShowCommentAction(Page page, System.Web.UI.Control comment)
        {
            if (HttpContext.Current.Request.QueryString["act"] != null)
            {
                // Loaded before act is tested, but added to the page only for save, update or
                // delete.
                message msg = (message)page.LoadControl("~/Control/message.ascx");
                string act = HttpContext.Current.Request.QueryString["act"];
                string nexuUrl = string.Empty;
                // The next URL is the article given by logid; without logid it stays empty.
                if (HttpContext.Current.Request.QueryString["logid"] != null)
                    nexuUrl = ReWriteUrls.Instance().ArticleConent(Convert.ToInt32(HttpContext.Current.Request.QueryString["logid"]));

                // For edit, the comment control is hidden and mainWrapper is emptied and shown,
                // with no message added.
                if (act == "edit")
                {
                    comment.Visible = false;
                    page.Master.FindControl("mainWrapper").Visible = true;
                    page.Master.FindControl("mainWrapper").Controls.Clear();
                }
                // Save, update and delete add the message to mainWrapper without clearing what is
                // already there.
                if (act == "save")
                {
                    msg.SuccessContent = "新增评论成功";
                    msg.NextUrl = nexuUrl;
                    page.Master.FindControl("mainWrapper").Controls.Add(msg);
                }
                else if (act == "update")
                {
                    msg.SuccessContent = "更新评论成功";
                    msg.NextUrl = nexuUrl;
                    page.Master.FindControl("mainWrapper").Controls.Add(msg);
                }
                else if (act == "delete")
                {
                    msg.SuccessContent = "删除评论成功";
                    msg.NextUrl = nexuUrl;
                    page.Master.FindControl("mainWrapper").Controls.Add(msg);
                }
            }
        }

        public static void ShowGuestBookAction(Page page, System.Web.UI.Control guestbook)
        {
            if (HttpContext.Current.Request.QueryString["act"] != null)
            {
                message msg = (message)page.LoadControl("~/Control/message.ascx");
                string act = HttpContext.Current.Request.QueryString["act"];
                // Any act other than edit or new hides the guestbook and empties mainWrapper. For
                // example, act=save clears the page and then adds the message, while act=new
                // leaves the page as it is.
                if (act != "edit" && act != "new")
                {
                    guestbook.Visible = false;
                    page.Master.FindControl("mainWrapper").Visible = true;
                    page.Master.FindControl("mainWrapper").Controls.Clear();
                }
                if (act == "edit")
                {
                    guestbook.Visible = false;
                    page.Master.FindControl("mainWrapper").Visible = true;
                    page.Master.FindControl("mainWrapper").Controls.Clear();
                }
                if (act == "save")
                    msg.SuccessContent = "新增留言成功";
                else if (act == "update")
                    msg.SuccessContent = "更新留言成功";
                else if (act == "delete")
                    msg.SuccessContent = "删除留言成功";
                // The message is added only for the three result acts, and it links back to the
                // guestbook page.
                if (act == "save" || act == "update" || act == "delete")
                {
                    msg.NextUrl = ReWriteUrls.Instance().GuestBook();
                    page.Master.FindControl("mainWrapper").Controls.Add(msg);
                }
            }
        }
    }
}
