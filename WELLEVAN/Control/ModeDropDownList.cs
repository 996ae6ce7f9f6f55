/*
 * Drop-down filled in its constructor with four visibility choices whose values, "1" to "4", are
 * what the control posts back as SelectedValue.
 */
using System.Web.UI.WebControls;

namespace WELLEVAN.Control
{
    /// <summary>
    /// 文章的可见模式 (Article.Mode 1-4)
    /// </summary>
    public class ModeDropDownList : DropDownList
    {
        public ModeDropDownList()
        {
            this.Items.Add(new ListItem("公开", "1"));
            this.Items.Add(new ListItem("登录可见", "2"));
            this.Items.Add(new ListItem("隐藏", "3"));
            this.Items.Add(new ListItem("私人", "4"));
        }
    }
}
