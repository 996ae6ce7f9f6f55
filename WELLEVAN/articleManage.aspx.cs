/*
 * Puts the article editor control into the master page's content area on every load, replacing
 * anything already there. Before rendering, MessageHelp.ShowArticleAction is given that content
 * container, and normal rendering follows.
 */
namespace WELLEVAN
{
    using WELLEVAN.Control;
    using System;
    using System.Web.UI;

    public class articleManage : BasePage
    {
        protected WELLEVAN.Control.article article1;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.AddNewControlInContent(this.article1);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            MessageHelp.ShowArticleAction(base.ContentPlaceHolder);
            base.Render(writer);
        }
    }
}
