/*
 * Handles article post, edit and delete events from the article view. OnViewLoaded subscribes the
 * handlers, reads the trackback setting and runs an up-front power check into ErrorMsg. Posting
 * and editing go through ValidateArticle: ArticleValidate's checks run first, and the database
 * steps run only when they pass. After a save, an ArticleFacade is constructed and trackbacks are
 * sent. Deleting removes the article and drops its comments from the cached page comment list.
 * CanChange decides edit and delete rights by group level or authorship.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Text;
using WELLEVAN.Validate;
using WELLEVAN.Web;

namespace WELLEVAN.Views
{
    /// <summary>
    /// 发表、修改、删除文章(article.ascx)
    /// </summary>
    public class PostArticlePresenter : Presenter<IPostArticleView>
    {
        public override void OnViewLoaded()
        {
            View.InitArticle += View_InitArticle;
            View.CheckActionError += View_CheckActionError;
            View.PostArticle += View_PostArticle;
            View.EditArticle += View_EditArticle;
            View.DeleteArticle += View_DeleteArticle;
            // Only the value 1 enables outgoing trackbacks.
            View.enableTrackBack = BlogInfo.Instance().GetSetting("enableTrackbackOut").Value0 == 1;
            ArticleValidate validate = new ArticleValidate(View);
            // checkPower is called outside Validate's try, so an exception it throws leaves
            // OnViewLoaded. Only an Error it sets reaches ErrorMsg.
            validate.checkPower();
            View.ErrorMsg = validate.Error;
            base.OnViewLoaded();
        }

        /// <summary>
        /// 修改时从数据库读出原文章,否则新建当前用户的文章
        /// </summary>
        void View_InitArticle(object sender, EventArgs e)
        {
            // Only act "edit" loads the stored article. Any other act builds a new, empty article.
            if (View.act == "edit")
            {
                Article old = DbProvider.Instance().GetArticleByID(View.articleID);
                if (old == null)
                    throw new Exception("文章不存在");
                // Tags are fetched by a separate call and attached before the view receives the
                // article.
                old.Tags = DbProvider.Instance().GetTagByID(old);
                View.currentArticle = old;
                return;
            }
            // A new article takes its author from the current user and its PostTime from now. Tags
            // start as an empty list, not null.
            User user = BlogInfo.Instance().CurrentUser;
            Article art = new Article();
            art.AuthorID = user.UserID;
            art.Author = user.UserName;
            art.PostTime = DateTime.Now;
            art.Tags = new List<string>();
            View.currentArticle = art;
        }

        /// <summary>
        /// act为edit时读出要修改的文章,为delete时删除文章;没有权限时写下ErrorMsg
        /// </summary>
        void View_CheckActionError(object sender, EventArgs e)
        {
            // Other acts return early and leave ErrorMsg untouched.
            if (View.act != "edit" && View.act != "delete")
                return;
            Article art = DbProvider.Instance().GetArticleByID(View.articleID);
            if (art == null)
            {
                View.ErrorMsg = "文章不存在";
                return;
            }
            Right power = BlogInfo.Instance().CurrentUser.Group.Power;
            // Edit is checked against the Edit level and delete against the Delete level. For
            // example, with a Delete level of 1 a user may delete only their own articles, while a
            // level of 2 allows any article.
            if (!CanChange(art, View.act == "edit" ? power.Edit : power.Delete))
            {
                View.ErrorMsg = "没有权限进行此操作";
                return;
            }
            if (View.act == "delete")
            {
                // Once permitted, the article is deleted during this check.
                View_DeleteArticle(sender, e);
                return;
            }
            art.Tags = DbProvider.Instance().GetTagByID(art);
            View.currentArticle = art;
        }

        void View_PostArticle(object sender, EventArgs e)
        {
            Article art = View.currentArticle;
            ValidateArticle(delegate
            {
                // InsertArticle returns the new ID, which is stored on the article before SaveTag
                // and the trackback, both of which use it.
                art.ArticleID = DbProvider.Instance().InsertArticle(art);
                DbProvider.Instance().SaveTag(art);
                // A new article has no previous category, so its own category is passed as both
                // old and new.
                DbProvider.Instance().UpdateArticleCount(art.CategoryID, art.CategoryID, art.AuthorID);
                // Constructed only for its side effects; the instance is not kept.
                new ArticleFacade(art);
                // Runs last, so a trackback is sent only after the article is saved.
                SendTrackBack(art);
            });
        }

        void View_EditArticle(object sender, EventArgs e)
        {
            Article art = View.currentArticle;
            // Permission is checked before validation, so a refused edit never touches the
            // database.
            if (!CanChange(art, BlogInfo.Instance().CurrentUser.Group.Power.Edit))
                throw new Exception("没有权限进行此操作");
            ValidateArticle(delegate
            {
                // The old category is read before UpdateArticle overwrites it. A move from
                // category 3 to 5 calls UpdateArticleCount(3, 5, author).
                int oldCatID = DbProvider.Instance().GetArticleByID(art.ArticleID).CategoryID;
                DbProvider.Instance().UpdateArticle(art);
                DbProvider.Instance().UpdateArticleCount(oldCatID, art.CategoryID, art.AuthorID);
                DbProvider.Instance().SaveTag(art);
                // This call passes the article's ID, whereas posting passes the article object.
                new ArticleFacade(art.ArticleID);
                SendTrackBack(art);
            });
        }

        void View_DeleteArticle(object sender, EventArgs e)
        {
            DeleteArticle(View.articleID);
        }

        /// <summary>
        /// 删除文章及其评论、引用、标签 (删除分类时也用)
        /// </summary>
        public static void DeleteArticle(int articleID)
        {
            DbProvider.Instance().DeleteArticle(articleID);
            new ArticleFacade(articleID);
            // Removes the article's comments from the in-memory list that GetPageComment returns,
            // after the database delete.
            CommentData.GetPageComment().RemoveAll(delegate(Comment c) { return c.LogID == articleID; });
        }

        void ValidateArticle(CallValid valid)
        {
            ArticleValidate validate = new ArticleValidate(View);
            // Runs before Validate and outside its try, so an exception here propagates directly.
            validate.checkCategory();
            validate.Validate(View.currentArticle, valid, delegate(string error)
            {
                // Turns a validation failure into an exception, which aborts the event before any
                // database step runs.
                throw new Exception(error);
            });
        }

        /// <summary>
        /// 向文章的引用地址(逗号或换行分隔)发送引用通告;修改时地址未变(trackAgain)则不再发送
        /// </summary>
        void SendTrackBack(Article art)
        {
            // Sends nothing when outgoing trackbacks are disabled, trackAgain is set, or the
            // article has no trackback URL.
            if (!View.enableTrackBack || View.trackAgain || string.IsNullOrEmpty(art.TrackbackURL))
                return;
            HttpRequest request = HttpContext.Current.Request;
            // Each field is URL-encoded. The url field is absolute: the current request's scheme,
            // host and port plus the article's friendly path. The excerpt is the content with tags
            // stripped, shortened by SubStr with 200.
            string data = string.Format("title={0}&url={1}&excerpt={2}&blog_name={3}",
                HttpUtility.UrlEncode(art.Title),
                HttpUtility.UrlEncode(request.Url.GetLeftPart(UriPartial.Authority) + ReWriteUrls.Instance().ArticleConent(art.ArticleID)),
                HttpUtility.UrlEncode(StringHelper.SubStr(200, Regex.Replace(art.Content0, "<[^>]*>", ""))),
                HttpUtility.UrlEncode(BlogInfo.Instance().Title));
            // Commas, CR and LF all separate targets, and empty entries are dropped, so "a,\r\nb"
            // gives two targets. Each target is trimmed before use.
            foreach (string url in art.TrackbackURL.Split(new char[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // A WebException from one target is ignored, so the remaining targets are still
                // tried and the save stands. Other exception types propagate.
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Encoding = Encoding.UTF8;
                        client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded; charset=utf-8";
                        client.UploadString(url.Trim(), data);
                    }
                }
                catch (WebException)
                {
                }
            }
        }

        /// <summary>
        /// 权限大于1或者是文章作者才能修改、删除
        /// </summary>
        static bool CanChange(Article art, int level)
        {
            // A level of 2 or more may change any article. Lower levels may change only articles
            // whose AuthorID equals the current user's ID.
            return level > 1 || BlogInfo.Instance().CurrentUser.UserID == art.AuthorID;
        }
    }
}
