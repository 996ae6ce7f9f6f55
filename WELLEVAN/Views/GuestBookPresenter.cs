/*
 * Shows the guest book entries when the site setting enables the guest book.
 */
using WELLEVAN.Data.Business;

namespace WELLEVAN.Views
{
    /// <summary>
    /// 留言板(guestbook.ascx)
    /// </summary>
    public class GuestBookPresenter : Presenter<IGuestBookView>
    {
        public override void OnViewLoaded()
        {
            View.EnableGBook = BlogInfo.Instance().EnableGuestBook == 1;
            // When disabled, GBookList is never assigned and keeps whatever the view held.
            if (View.EnableGBook)
                View.GBookList = GuestBookData.GetPageGuestBook();
            base.OnViewLoaded();
        }
    }
}
