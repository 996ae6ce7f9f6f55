/*
 * Shows each user group in a repeater with a checkbox and five select lists for the view, post,
 * edit, delete and upload levels. Each list has the option matching the group's stored level
 * preselected. The handler is wired and the repeater bound only on the first request, and groups
 * with an ID of 4 or less get a disabled checkbox.
 */
namespace WELLEVAN.Admin.control
{
    using WELLEVAN;
    using WELLEVAN.Control;
    using WELLEVAN.Data;
    using WELLEVAN.Entity;
    using System;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class userGroup : BaseUserControl
    {
        protected Repeater userGroupView;

        /// <summary>
        /// Selects the option whose value equals id. If id is greater than the last option's value,
        /// the last option is selected instead; for example, options 0,1,2 with id 5 select option
        /// 2. An id below every value selects nothing. Every option value must parse as an integer
        /// or int.Parse throws.
        /// </summary>
        public void SelectGroup(HtmlSelect select, int id)
        {
            ListItemCollection items = select.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (id == int.Parse(items[i].Value))
                {
                    items[i].Selected = true;
                }
                else if (id > int.Parse(items[items.Count - 1].Value))
                {
                    items[items.Count - 1].Selected = true;
                }
            }
        }

        private void userGroupView_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                UserGroup dataItem = (UserGroup) e.Item.DataItem;
                HtmlInputCheckBox box = (HtmlInputCheckBox) e.Item.FindControl("groupSelect");
                box.Value = dataItem.GroupID.ToString();
                // Groups with ID 4 or lower cannot be ticked.
                if (dataItem.GroupID <= 4)
                {
                    box.Disabled = true;
                }
                HtmlSelect viewSelect = (HtmlSelect) e.Item.FindControl("view");
                HtmlSelect postSelect = (HtmlSelect) e.Item.FindControl("post");
                HtmlSelect editSelect = (HtmlSelect) e.Item.FindControl("edit");
                HtmlSelect deleteSelect = (HtmlSelect) e.Item.FindControl("delete");
                HtmlSelect uploadSelect = (HtmlSelect) e.Item.FindControl("upload");
                this.SelectGroup(viewSelect, dataItem.Power.View);
                this.SelectGroup(postSelect, dataItem.Power.Post);
                this.SelectGroup(editSelect, dataItem.Power.Edit);
                this.SelectGroup(deleteSelect, dataItem.Power.Delete);
                this.SelectGroup(uploadSelect, dataItem.Power.Upload);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // On postback the repeater is neither rebound nor given the handler, so its rows come
            // back from view state.
            if (!base.IsPostBack)
            {
                this.userGroupView.ItemDataBound += new RepeaterItemEventHandler(this.userGroupView_ItemDataBound);
                this.userGroupView.DataSource = DbProvider.Instance().GetUserGroup();
                this.userGroupView.DataBind();
            }
        }
    }
}
