/*
 * Binds the widget list from the business layer to a repeater on every page load and ticks each
 * row's "hidden" checkbox when that widget is hidden.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WELLEVAN.Urls;
using WELLEVAN.Entity;

namespace WELLEVAN.Blog.Admin.control
{
    public class widget : System.Web.UI.UserControl
    {
        protected Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Attached before DataBind so the handler runs for every row bound here.
            Repeater1.ItemDataBound += new RepeaterItemEventHandler(Repeater1_ItemDataBound);
            Repeater1.DataSource = Data.Business.WidgetData.GetWidget();
            Repeater1.DataBind();
        }

        void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator rows carry no data item, so only data rows are touched.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Widget item = (Widget)e.Item.DataItem;
                HtmlInputCheckBox hidden = (HtmlInputCheckBox)e.Item.FindControl("hidden");
                hidden.Checked = item.Hidden;
            }
        }
    }
}
