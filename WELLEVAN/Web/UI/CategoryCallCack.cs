/*
 * Handles category callbacks: "categoryContent" renders categoryContent.ascx. "updateCategory",
 * "addCategory" and "deleteCategory" first change categories through DbProvider and then render
 * that view into e.Output. Request data sits in e.Parameters from index 1; index 0 is never read
 * as data.
 */
namespace WELLEVAN.Web.UI
{
    using System;
    using System.Web.UI;
    using WELLEVAN.Data;
    using WELLEVAN.Entity;
    using WELLEVAN.WebControls.UI;

    public class CategoryCallCack : CallBack
    {
        protected override void OnLoad(EventArgs e)
        {
            base.Callback += new CallBackEventHanlder(this.CategoryCallCack_Callback);
            base.OnLoad(e);
        }

        private void CategoryCallCack_Callback(object sender, CallBackEventArgs e)
        {
            Control control = base.Page.LoadControl("Control/categoryContent.ascx");
            switch (e.Parameter)
            {
                case "categoryContent":
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;

                case "updateCategory":
                    // With an empty id list nothing is updated or rendered.
                    if (e.Parameters[1].Length > 0)
                    {
                        // Parallel comma lists indexed together; only names are URI-unescaped, so
                        // they may hold encoded commas. For example, ids "4,9", locked
                        // "false,true" and orders "1,2" leave category 4 unlocked at order 1 and
                        // category 9 locked at order 2. A list shorter than the ids throws
                        // IndexOutOfRangeException.
                        string[] categoryIds = e.Parameters[1].Split(new char[] { ',' });
                        string[] categoryNames = Array.ConvertAll(e.Parameters[2].Split(new char[] { ',' }), Uri.UnescapeDataString);
                        string[] categoryHidden = e.Parameters[3].Split(new char[] { ',' });
                        string[] categoryLocked = e.Parameters[4].Split(new char[] { ',' });
                        string[] categoryOrders = e.Parameters[5].Split(new char[] { ',' });
                        for (int i = 0; i < categoryIds.Length; i++)
                        {
                            // Loaded first so fields the request does not carry keep their stored
                            // values.
                            Category categoryByID = DbProvider.Instance().GetCategoryByID(Convert.ToInt32(categoryIds[i]));
                            categoryByID.CategoryID = Convert.ToInt32(categoryIds[i]);
                            categoryByID.Name = categoryNames[i];
                            categoryByID.Hidden = bool.Parse(categoryHidden[i]);
                            categoryByID.Locked = bool.Parse(categoryLocked[i]);
                            categoryByID.Order = int.Parse(categoryOrders[i]);
                            DbProvider.Instance().UpdateCategory(categoryByID);
                        }
                        base.Controls.Add(control);
                        control.RenderControl(e.Output);
                    }
                    return;

                case "addCategory":
                {
                    Category category = new Category();
                    // The name is used raw, without the unescaping the update path applies;
                    // bool.Parse accepts only "true" or "false" in any letter case.
                    category.Name = e.Parameters[1];
                    category.Hidden = bool.Parse(e.Parameters[2]);
                    category.Locked = bool.Parse(e.Parameters[3]);
                    category.Order = Convert.ToInt32(e.Parameters[4]);
                    DbProvider.Instance().InsertCategory(category);
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;
                }
                case "deleteCategory":
                {
                    // Index 0 is skipped; each later entry is one category id to delete.
                    for (int j = 0; j < e.Parameters.Length; j++)
                    {
                        if (j > 0)
                        {
                            DbProvider.Instance().DeleteCategory(Convert.ToInt32(e.Parameters[j]));
                        }
                    }
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;
                }
            }
        }
    }
}
