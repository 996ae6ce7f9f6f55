/*
 * Validates adding and deleting guest book entries. Add checks are passed on to a
 * CommentAddValidate built from the comment form. Validate runs them in a fixed order, reports the
 * first exception through the error callback, and otherwise calls the valid callback. Delete
 * checks set the inherited Error and return early, and in that case neither callback runs.
 */
using System;
using WELLEVAN.Entity;
using WELLEVAN.Views;
using WELLEVAN.Data.Business;

namespace WELLEVAN.Validate
{
    public class GuestBookAddValidate : ValidateTemplete<GuestBook>
    {
        ICommentAction<GuestBook> guestBookAction;
        ICommentFormView commentFrom;
        CommentAddValidate commentValidate;

        public GuestBookAddValidate(ICommentFormView commentFrom,
            ICommentAction<GuestBook> gbAction, CommentAddValidate cv)
        {
            this.commentFrom = commentFrom;
            this.guestBookAction = gbAction;
            commentValidate = new CommentAddValidate(commentFrom);
        }

        public override void checkPower()
        {
            commentValidate.checkPower();
        }

        public void checkPostDuration()
        {
            commentValidate.checkPostDuration();
        }

        public void checkLogin()
        {
            commentValidate.checkLogin();
        }

        public override void checkArgument()
        {
            commentValidate.checkArgument();
        }

        public override void checkPowerAgain()
        {
        }

        public override void checkEntity()
        {
        }

        public void Validate(CallValid valid, CallError error)
        {
            try
            {
                 // Power, post interval, login and arguments are checked in this order, and the
                 // first exception stops the rest.
                 checkPower();
                checkPostDuration();
                checkLogin();
                checkArgument();
            }
            catch (Exception e)
            {
                error.Invoke(e.Message);
                return;
            }
            valid.Invoke();
        }

        public void ValidateGetSingle(CallValid valid, CallError error)
        {
        }

        public void ValidateDelete(CallValid valid, CallError error)
        {
            try
            {
                // A value of 0 disables the guest book, which blocks deletion before any
                // permission check.
                if (BlogInfo.Instance().EnableGuestBook == 0)
                {
                    Error = "禁用留言板"; return;
                }
                // A Delete level of 0 is refused for everyone, including the entry's owner.
                if (power.Delete < 1)
                {
                    Error = "没有权限删除留言"; return;
                }
                //检查留言是否存在或使用权限问题
                GuestBook book = GuestBookData.GetGuestBookByID(keyID);
                if (book == null)
                {
                    Error = ("留言不存在"); return;
                }
                User user = BlogInfo.Instance().CurrentUser;
                // Deleting someone else's entry is refused unless the user's group id is 1 or
                // their Delete level is at least 2. The entry's owner needs only the Delete level
                // of 1 checked above.
                if (user.UserID != book.UserID
                    && user.Group.GroupID != 1
                    && power.Delete < 2)
                {
                    Error = ("没有权限删除留言"); return;
                }
            }
            catch (Exception e)
            {
                error.Invoke(e.Message);
                return;
            }

            valid.Invoke();
        }
    }
}
