/*
 * Base page that swaps content in and out of the master page's control with the ID
 * "ContentPlaceHolder" and exposes the current user from BlogInfo. AddNewControlInContent clears
 * that container before adding, so afterwards it holds only the new control. The page needs a
 * master page with that control, otherwise FindControl returns null.
 */
namespace WELLEVAN
{
    using WELLEVAN.Entity;
    using System.Web.UI;

    public class BasePage : Page
    {
        public void AddNewControlInContent(System.Web.UI.Control control)
        {
            this.ClearContent();
            this.ContentPlaceHolder.Controls.Add(control);
        }

        public void ClearContent()
        {
            this.ContentPlaceHolder.Controls.Clear();
        }

        public System.Web.UI.Control ContentPlaceHolder
        {
            get
            {
                return this.Master.FindControl("ContentPlaceHolder");
            }
        }

        public User CurrentUser
        {
            get
            {
                return BlogInfo.Instance().CurrentUser;
            }
        }
    }
}
