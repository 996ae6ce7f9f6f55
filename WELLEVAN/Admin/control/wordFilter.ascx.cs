/*
 * Shows the word filter entries from the data provider in a repeater. It rebinds on every load,
 * including postbacks, and for each row sets the regular-expression checkbox and picks the mode
 * option.
 */
using System;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using WELLEVAN.Entity;
using WELLEVAN.Data;

namespace WELLEVAN.Admin.control
{
    public class wordFilter : System.Web.UI.UserControl
    {
        protected Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Repeater1.ItemDataBound += new RepeaterItemEventHandler(Repeater1_ItemDataBound);
            Repeater1.DataSource = DbProvider.Instance().GetWordFilter();
            Repeater1.DataBind();
        }

        private void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                WordFilter item = e.Item.DataItem as WordFilter;
                HtmlInputCheckBox regexp = (HtmlInputCheckBox)e.Item.FindControl("regexp");
                HtmlSelect mode = (HtmlSelect)e.Item.FindControl("mode");

                regexp.Checked = item.RegExp;
                // Mode is used directly as the option index, so a Mode of 0 selects the first
                // option in the row's select list.
                mode.SelectedIndex = item.Mode;
            }
        }
    }
}
