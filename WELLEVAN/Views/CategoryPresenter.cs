/*
 * Supplies the category list to the view and carries out the category action's select, insert,
 * update, delete and move events. Handlers read the action's key ID, Entity or move list, and
 * selection writes the loaded category back into Entity. Deleting a category first deletes its
 * articles.
 */
using System;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Resources;
using WELLEVAN.Data;

namespace WELLEVAN.Views
{
    public class CategoryPresenter : Presenter<ICategoryView, ICategoryAction>
    {
        public override void OnViewLoaded()
        {
            base.OnViewLoaded();
            this.View.CatList = CategoryData.GetCategory();
        }

        public override void OnActionLoaded()
        {
            this.Action.DataDelete += new EventHandler(View_DataDelete);
            this.Action.DataSelectSingle += new EventHandler(View_DataSelectSingle);
            this.Action.DataInsert += new EventHandler(View_DataInsert);
            this.Action.DataUpdate += new EventHandler(View_DataUpdate);
            this.Action.DataMove += new EventHandler(View_DataMove);
            base.OnActionLoaded();
        }

        void View_DataMove(object sender, EventArgs e)
        {
            // Both the action's move list and the key ID are handed to the provider, which
            // performs the move.
            DbProvider.Instance().MoveCategory(this.Action.MoveCatList, this.Action.keyID);
        }

        void View_DataUpdate(object sender, EventArgs e)
        {
            CategoryData.UpdateCategory(Action.Entity);
        }

        void View_DataInsert(object sender, EventArgs e)
        {
            CategoryData.InsertCategory(Action.Entity);
        }

        void View_DataSelectSingle(object sender, EventArgs e)
        {
            this.Action.Entity = CategoryData.GetCategoryByID(Action.keyID);
        }

        void View_DataDelete(object sender, EventArgs e)
        {
              // 分类下的文章随分类删除
              foreach (Article art in DbProvider.Instance().GetArticle())
                  if (art.CategoryID == Action.keyID)
                      PostArticlePresenter.DeleteArticle(art.ArticleID);
              CategoryData.DeleteCategory(Action.keyID);
        }
    }
}
