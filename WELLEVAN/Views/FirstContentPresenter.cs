/*
 * Loads the article the view asks for and lets subscribers of the static Selecting event see it.
 * It then gives the view a one-item content list plus flags for whether the article body and its
 * comments may be shown. A permitted view also raises the stored and in-memory view counts.
 * Selected fires last with the article.
 */
using System;
using System.Collections.Generic;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Resources;
using WELLEVAN.Web;
using WELLEVAN.Text;
using WELLEVAN.Security;

namespace WELLEVAN.Views
{
    public class FirstContentPresenter : Presenter<IFirstContentView>
    {
        public static event EventHandler<ArticleSelectEventArgs> Selecting;
        public static event EventHandler<ArticleSelectEventArgs> Selected;

        protected virtual void OnSelecting(ArticleSelectEventArgs e)
        {
            if (Selecting != null)
            {
                Selecting(this, e);
            }
        }

        protected virtual void OnSelected(ArticleSelectEventArgs e)
        {
            if (Selected != null)
            {
                Selected(this, e);
            }
        }

        public override void OnViewInitialized()
        {}

        public override void OnViewLoaded()
        {
            // Negative IDs and unknown articles leave the view untouched; an ID of 0 is still
            // looked up.
            if (View.articleID < 0)
                return;

            Article art = ArticleData.GetArticleByID(View.articleID);
            if (art == null)
                return;
            art.Category = CategoryData.GetCategoryByID(
                                art.CategoryID);
            ArticleSelectEventArgs ae = new ArticleSelectEventArgs(art);
            OnSelecting(ae);
           
            List<Article> ArticleLs = new List<Article>();
            // The list holds ae.CurrentArticle as it stands after the Selecting handlers have run.
            ArticleLs.Add(ae.CurrentArticle);
            View.contentList = ArticleLs;
            View.articleView = ViewHelp.checkViewPermission(art);
            if (View.articleView)
            {
                DbProvider.Instance().UpdateArticleViewCount(art.ArticleID);
                art.ViewCount++;
            }
            // Comments show only when they are enabled site-wide (value 1) and the article is not
            // locked.
            View.commentView = BlogInfo.Instance().EnableComment == 1 && !art.Locked;

            OnSelected(new ArticleSelectEventArgs(ae.CurrentArticle));
        }
    }
}
