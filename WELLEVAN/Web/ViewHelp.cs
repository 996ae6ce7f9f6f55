/*
 * Builds permission checks and HTML for showing articles and comments to the current user. The
 * check methods combine the user's group rights (View, Edit and Delete levels) with the article's
 * visibility mode, hidden flags and whether the request is authenticated. RenderComment writes one
 * comment box, adding quote links only on pages whose query has a positive id, action buttons
 * through RenderCommentActionBtn for authenticated users, and a notice instead of the text for
 * hidden comments.
 */
using System.Collections.Generic;
using System.Text;
using WELLEVAN.Entity;
using WELLEVAN.Text;
using System.Web;
using WELLEVAN.Resources;
namespace WELLEVAN.Web
{
    public class ViewHelp
    { 
        /// <summary>
        /// 检查权限对象是否可以浏览
        /// </summary>
        /// <param name="objArticle"></param>
        /// <returns></returns>
        public static bool checkViewPermission(Article objArticle)
        {
            Right rights = BlogInfo.Instance().CurrentUser.Group.Power;
            //1,2:所有人可见，登陆用户可见
            //3: role>=2
            //4:role>=3
            bool authenticated = HttpContext.Current.User.Identity.IsAuthenticated;
            // A mode's condition being true means the user lacks the needed rights, but the
            // article's author is still let in. A hidden category raises the need to the mode 3
            // level, e.g. a public article in a hidden category with View 1 is shown only to its
            // author.
            if ((objArticle.Mode == (int)EntryPostMode.Public && rights.View < 1 ) ||
                (objArticle.Mode == 2 && (!authenticated || rights.View < 1)) ||
                ((objArticle.Mode == 3 || objArticle.Category.Hidden) && (!authenticated || rights.View < 2)) ||
               
                (objArticle.Mode == 4 && (!authenticated || rights.View < 3)))
            {
                //判断当前登录账号是否是作者账号
                if (objArticle.AuthorID == BlogInfo.Instance().CurrentUser.UserID)
                    return true;
                else
                    return false;
            }
            return true;
        }
        /// <summary>
        /// 判断评论是否允许浏览
        /// </summary>
        /// <param name="objComment"></param>
        /// <returns></returns>
        public static bool checkCommentViewPermission(Comment objComment)
        {
            Right rights = BlogInfo.Instance().CurrentUser.Group.Power;
            bool authenticated = HttpContext.Current.User.Identity.IsAuthenticated;
            int Mode = objComment.Article.Mode;
            bool isHidden= objComment.Hidden;
            bool categoryHidden=objComment.Article.Category.Hidden;
            // True when any line holds: public with hidden comment or category needs View 2,
            // public and visible needs View 1, mode 2 needs login, View 1 and nothing hidden, mode
            // 3 needs login and View 2, mode 4 needs login and View 3. E.g. a hidden comment on a
            // mode 2 article always gives false.
            return  (Mode == (int)EntryPostMode.Public && (isHidden||categoryHidden) && rights.View > 1)
                || (Mode == (int)EntryPostMode.Public && !isHidden && rights.View > 0 && !categoryHidden)
                || (Mode == 2 && !isHidden && authenticated && rights.View > 0 && !categoryHidden)
                || (Mode == 3 && authenticated && rights.View > 1)
                || (Mode == 4 && authenticated && rights.View > 2);
        }
        /// <summary>
        /// 判断评论是否允许编辑
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool checkCommentEditPermission(Comment item)
        {
            User curUser = BlogInfo.Instance().CurrentUser;
            int power = curUser.Group.Power.Edit;
            // In effect true when Edit is at least 2 or the current user wrote the comment,
            // whatever the Edit level; the power == 1 clause adds no further case.
            return (power >= 2 || (power == 1 && curUser.UserID == item.AuthorID)) || (curUser.UserID == item.AuthorID);
        }
        /// <summary>
        /// 评论是否允许删除
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool checkCommentDeletePermission(Comment item)
        {
            User curUser = BlogInfo.Instance().CurrentUser;
            int power = curUser.Group.Power.Delete;
            // Same rule as editing, using the Delete level.
            return (power >= 2 || (power == 1 && curUser.UserID == item.AuthorID))||(curUser.UserID== item.AuthorID);
        }
        /// <summary>
        /// 评论行的操作按钮，编辑删除引用
        /// </summary>
        /// <param name="item"></param>
        /// <param name="sb"></param>
        public static void RenderCommentActionBtn(Comment item, StringBuilder sb)
        {
            UrlFormatsProvider urlManage = UrlFormatsProvider.Instance();
            if (BlogInfo.Instance().CurrentUser != null)
            {
                if (checkCommentEditPermission(item))
                {
                    RenderActionBtn("edit", sb, urlManage.CommentEditUrl(item.CommentID, item.LogID), "edit");
                }
                if (checkCommentDeletePermission(item))
                {
                    // A positive id in the query marks an article page; there the delete URL
                    // carries the article ID, elsewhere 0.
                    if (RequestWrapper.GetQueryInt("id") > 0)
                    {
                        RenderActionBtn("delete", sb, urlManage.CommentDeleteUrl(item.CommentID, item.LogID), "del");
                    }
                    else
                    {
                        RenderActionBtn("delete", sb, urlManage.CommentDeleteUrl(item.CommentID, 0), "del");
                    }
                }
            }
        } 
        /// <summary>
        /// 评论功能标示按钮
        /// </summary>
        /// <param name="key"></param>
        /// <param name="sb"></param>
        /// <param name="url"></param>
        /// <param name="img"></param>
        public static void RenderActionBtn(string key, StringBuilder sb, string url, string img)
        {
            Dictionary<string, string> languageDic = Language.Instance().getLanguage();
            // The URL goes into onclick as script, the label is looked up in the language
            // dictionary by key (a missing key throws), and img picks the icon file, e.g. "del"
            // gives icon_del.gif.
            sb.AppendFormat("<a onclick=\"{0}\" href=\"javascript:void(0)\" title=\"{1}\">", url, languageDic[key]);
            sb.AppendFormat("<img src=\"/styles/default/images/icon_{1}.gif\" alt=\"{0}\" /></a>", languageDic[key], img);
        }

        /// <summary>
        /// 显示评论
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string RenderComment(Comment item)
        {
            StringBuilder sb = new StringBuilder();
            //如果查询中存在ID，则表示为文章页面加载，评论引用脚本生效。否则不生效
            UrlFormatsProvider urlManage = UrlFormatsProvider.Instance();
            
            sb.AppendFormat("<div class=\"commentbox\" id=\"comment{0}\">", item.CommentID);
            sb.AppendFormat("<a name=\"comment{0}\"></a>", item.CommentID);
            
            sb.Append("<div class=\"commentbox-title\">");
            string quoteActionHead = "";

            string quoteActionAuthorImg = "<img src=\"/styles/default/images/icon_quote_author.gif\" alt=\"引用\" />";
            string quoteActionNormalImg = "<img src=\"/styles/default/images/icon_quote.gif\" alt=\"引用\" />";
            //文章页面，引用有效，其它页面引用无效.
            if (RequestWrapper.GetQueryInt("id") > 0)
            {
                // On article pages the quote link calls doQuote with the content div's id and the
                // author name, JavaScript-escaped and then URL-escaped to fit inside the
                // single-quoted script argument.
                quoteActionHead = "<a href=\"javascript:doQuote('comm_{0}','{1}')\">{2}</a>";
                //根据AuthorID判断为游客还是用户
                if (item.AuthorID == 0)
                {
                    // AuthorID 0 marks a guest, shown with a trailing asterisk and no user link.
                    sb.AppendFormat(quoteActionHead, item.CommentID, System.Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(item.Author)), quoteActionAuthorImg);
                    sb.AppendFormat("<b>{0}*</b>", HttpUtility.HtmlEncode(item.Author));
                }
                else
                {
                    sb.AppendFormat(quoteActionHead, item.CommentID, System.Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(item.Author)), quoteActionNormalImg);
                    //点击查看用户信息
                    sb.AppendFormat("<b><a onclick=\"{0}\" href=\"#\">{1}</a></b>",
                    urlManage.UserDetail(item.AuthorID), HttpUtility.HtmlEncode(item.Author));
                }
            }
            else
            {
                //根据AuthorID判断为游客还是用户
                if (item.AuthorID == 0)
                {
                    sb.Append(quoteActionNormalImg);
                    sb.AppendFormat("<b>{0}*</b>", HttpUtility.HtmlEncode(item.Author));
                }
                else
                {
                    sb.Append(quoteActionAuthorImg);
                    //点击查看用户信息
                    sb.AppendFormat("<b><a onclick=\"{0}\" href=\"#\">{1}</a></b>", 
                    urlManage.UserDetail(item.AuthorID), HttpUtility.HtmlEncode(item.Author));
                }
            }
            sb.Append("<div class=\"commentbox-label\">");
            sb.AppendFormat("[{0} ", item.PostTime);
            // The commenter's IP is appended only for users in group 1.
            if (BlogInfo.Instance().CurrentUser.GroupID == 1)
                sb.Append("| " + item.IP);
            sb.Append("]");
            if (HttpContext.Current.Request.IsAuthenticated)
                RenderCommentActionBtn(item, sb);
            sb.Append("</div></div>");
            // Hidden text is replaced by a notice for everyone except the comment's own non-guest
            // author; e.g. a hidden guest comment is never shown.
            if (item.Hidden && (item.AuthorID != BlogInfo.Instance().CurrentUser.UserID ||
                item.AuthorID == 0))
            {
                //评论隐藏时，显示隐藏提示
                sb.AppendFormat("<div id=\"comm_{0}\" class=\"commentbox-content\">{1}</div>",
                item.CommentID, "这是一个隐藏评论。");
            }
            else
            {
                // Visible content is rendered from UBB markup according to the comment's UbbFlags.
                sb.AppendFormat("<div id=\"comm_{0}\" class=\"commentbox-content\">{1}</div>",
                item.CommentID, LBSTextHelper.lbsUBB(item.Content, item.UbbFlags));
            }
            sb.Append("</div>");
            return sb.ToString();
        }       
    }
}
