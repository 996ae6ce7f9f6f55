/*
 * Lists every category returned by CategoryData.GetCategoryList in a repeater and, as each row
 * binds, ticks that row's hidden and locked checkboxes from the category's flags.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using WELLEVAN.Control;
using WELLEVAN.Entity;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;

namespace WELLEVAN.Admin.control
{
    public class categoryContent : BaseUserControl
  {
        protected Repeater Repeater1;
        protected CategoryDropDownList targetCat;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding happens on the first request only, so edits made in the checkboxes are not
            // overwritten on postback. The ItemDataBound handler is attached just before DataBind
            // so it fires for these rows.
            if (!IsPostBack)
            {
                Repeater1.ItemDataBound += new RepeaterItemEventHandler(Repeater1_ItemDataBound);
                Repeater1.DataSource = CategoryData.GetCategoryList();
                Repeater1.DataBind();
            }
        }

        private void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows carry no Category, so only data rows have their
            // checkboxes set.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Category item = e.Item.DataItem as Category;

                HtmlInputCheckBox hiddenCB = (HtmlInputCheckBox)e.Item.FindControl("hidden");
                HtmlInputCheckBox lockedCB = (HtmlInputCheckBox)e.Item.FindControl("locked");

                hiddenCB.Checked = item.Hidden;
                lockedCB.Checked = item.Locked;
            }
        }
    }
}
