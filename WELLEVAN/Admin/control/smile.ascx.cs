/*
 * Admin control that binds its repeater to the list from DbProvider.Instance().GetSmile() on every
 * load, postbacks included.
 */
namespace WELLEVAN.Admin.control
{
    using WELLEVAN;
    using WELLEVAN.Control;
    using WELLEVAN.Data;
    using System;
    using System.Web.UI.WebControls;

    public class smile : BaseUserControl
    {
        protected Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Repeater1.DataSource = DbProvider.Instance().GetSmile();
            this.Repeater1.DataBind();
        }
    }
}
