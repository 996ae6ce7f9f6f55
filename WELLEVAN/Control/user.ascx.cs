/*
 * Paged user list: load and pager change both call DataHelp.GetUser with the first pager, the
 * userList repeater and UserData.GetPageUser(). Page_Load binds on every request, postbacks
 * included, so on a page change the list is bound once in Load and again in the pager event.
 */
namespace WELLEVAN.Control
{
    using WELLEVAN;
    using WELLEVAN.Data;
    using System;
    using System.Web.UI.WebControls;
    using Wuqi.Webdiyer;

    public class user : BaseUserControl
    {
        protected AspNetPager AspNetPager1;
        protected Repeater userList;
        protected AspNetPager AspNetPager2;

        protected void AspNetPager1_PageChanged(object src, EventArgs e)
        {
            DataHelp.GetUser(this.AspNetPager1, this.userList, WELLEVAN.Data.Business.UserData.GetPageUser());
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            DataHelp.GetUser(this.AspNetPager1, this.userList, WELLEVAN.Data.Business.UserData.GetPageUser());
        }
    }
}
