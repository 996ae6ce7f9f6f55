/*
 * Static helpers that build HTML fragments and a permission check for showing an article. They
 * read the current user from BlogInfo and labels from the Language dictionary, and they return an
 * empty string when nothing applies.
 */
using System.Collections.Generic;
using System.Text;
using System.Web.UI.WebControls;
using WELLEVAN.Entity;
using WELLEVAN.Data.Business;
using WELLEVAN.Resources;
using System.Data.SqlClient;
using WELLEVAN.Control;
using WELLEVAN.Web;
using System.Web;
using WELLEVAN.Utility;

namespace WELLEVAN.Control
{
    public class ArticleViewHelp
    {
        public static string RenderSelectedAndLocked(Article item)
        {
            StringBuilder strb = new StringBuilder();
            Dictionary<string, string> language = Language.Instance().getLanguage();

            if (item.Selected)
            {
                strb.AppendFormat("<img src=\"/styles/default/images/icon_star.gif\" alt=\"{0}\" />", language["selected"]);
            }
            // A lock icon shows for a locked article or for one whose category is locked. The
            // category is loaded by ID on each call.
            if (item.Locked || CategoryData.GetCategoryByID(item.CategoryID).Locked)
            {
                strb.AppendFormat("<img src=\"/styles/default/images/icon_lock.gif\" alt=\"{0}\" />", language["locked"]);
            }

            return strb.ToString();
        }
        /// <summary>
        /// 显示状态
        /// </summary>
        public static string RenderMode(Article item)
        {
            // Modes 2, 3 and 4 get a label, and every other mode yields an empty string.
            string modeName=string.Empty;
            switch (item.Mode)
            {
                case 2:modeName="草稿";break;
                case 3:modeName="隐藏"; break;
                case 4:modeName="私人"; break;
            }
            return modeName;
        }
        /// <summary>
        /// 编辑与删除
        /// </summary>
        public static string RenderUpdateAndDelete(Article item)
        {
            StringBuilder strb = new StringBuilder();
            Dictionary<string, string> language = Language.Instance().getLanguage();
            User user = BlogInfo.Instance().CurrentUser;

            // When there is no current user, no links are rendered.
            if (user != null)
            {
                int editFlag = user.Group.Power.Edit;
                // Because && binds tighter than ||, this amounts to: a flag above 1, or the user
                // wrote the article. A flag of 0 still lets the author edit.
                if (editFlag > 1 || (editFlag == 1 && user.UserID == item.AuthorID || user.UserID == item.AuthorID))
                {
                    strb.AppendFormat("<a href=\"/articleManage.aspx?act=edit&id={0}\" title=\"{1}\">", item.ArticleID, language["edit"]);
                    strb.AppendFormat("<img src=\"/styles/default/images/icon_edit.gif\" alt=\"{0}\" /></a> | ", language["edit"]);
                }
                int deleteFlag = user.Group.Power.Delete;
                // Same rule as for editing, applied to the delete permission.
                if (deleteFlag > 1 || (deleteFlag == 1 && user.UserID == item.AuthorID || user.UserID == item.AuthorID))
                {
                    strb.AppendFormat("<a href=\"/articleManage.aspx?act=delete&id={0}\" title=\"{1}\">", item.ArticleID, language["delete"]);
                    strb.AppendFormat("<img src=\"/styles/default/images/icon_del.gif\" alt=\"{0}\" /></a> | ", language["delete"]);
                }
            }

            return strb.ToString();
        }

        /// <summary>
        /// 检测权限 public,protected,private
        /// </summary>
        public static bool checkViewPermission(Article objArticle)
        {
            if (objArticle == null)
                return false;

            User loginUser = BlogInfo.Instance().CurrentUser;
            Right rightSet = loginUser.Group.Power;
            bool isAutheticated = System.Web.HttpContext.Current.User.Identity.IsAuthenticated;

            // Each clause restricts only its own mode. The public mode needs View >= 1. Mode 2
            // needs sign-in and View >= 1. Mode 3, or any article in a hidden category, needs
            // sign-in and View >= 2. Mode 4 needs sign-in and View >= 3. The author always passes.
            // Example: a signed-in user with View 2 may read a mode 3 article, but not another
            // user's mode 4 one.
            return (((objArticle.Mode != (int)EntryPostMode.Public || rightSet.View >= 1) && // public
                 (objArticle.Mode != 2 || isAutheticated && rightSet.View >= 1) && // protected
                 ((objArticle.Mode != 3 && !objArticle.Category.Hidden) || isAutheticated && rightSet.View >= 2) && // hidden
                 (objArticle.Mode != 4 || isAutheticated && rightSet.View >= 3)) || // personal
                 (objArticle.AuthorID == BlogInfo.Instance().CurrentUser.UserID));//for the owner
        }
    }
}
