/*
 * Fills a drop-down with every category at construction time: each item shows the category name
 * and its article count, and posts back the category ID.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;

namespace WELLEVAN.Control
{
    public class CategoryDropDownList : DropDownList
    {
        public CategoryDropDownList()
        {
            IList<Category> categoryList = CategoryData.GetCategoryList();

            ListItem Listitem;
            foreach (Category e in categoryList)
            {
                // E.g. Name "News", ArticleCount 5 and CategoryID 3 give item text "News[5]" and
                // value "3".
                Listitem = new ListItem(e.Name + "[" + e.ArticleCount.ToString() + "]", e.CategoryID.ToString());
                this.Items.Add(Listitem);
            }
        }
    }
}
