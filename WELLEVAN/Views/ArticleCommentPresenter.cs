/*
 * Loads the comments of one article for the view, using the view's artID.
 */
using System.Collections.Generic;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Web;

namespace WELLEVAN.Views
{
    /// <summary>
    /// 一篇文章的评论(commentList.ascx)
    /// </summary>
    public class ArticleCommentPresenter : Presenter<IArticleCommentView>
    {
        public override void OnViewLoaded()
        {
            Article art = ArticleData.GetArticleByID(View.artID);
            // A missing article, or one the current user may not view, gets an empty list instead
            // of its comments.
            if (art == null || !ViewHelp.checkViewPermission(art))
                View.CommentList = new List<Comment>();
            else
                View.CommentList = CommentData.GetCommentListByArticleID(View.artID, CacheDuration.Long);
            base.OnViewLoaded();
        }
    }
}
