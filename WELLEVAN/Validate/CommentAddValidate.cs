/*
 * Validates a comment, or a guest book entry, before it is saved. Its own Validate runs
 * checkPower, checkPostDuration, checkLogin and checkArgument in that order. The first exception
 * stops the sequence, and its message goes to the error callback. A per-IP last-post time in
 * ContentCache links the checks: checkPostDuration reads it, and checkArgument writes it only
 * after every other check has passed. When constructed without a comment action, the comment
 * switch, word filter, article lookup and author assignment are skipped.
 */
using System;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Security;
using WELLEVAN.Text;
using WELLEVAN.Views;
using WELLEVAN.Web;

namespace WELLEVAN.Validate
{
    /// <summary>
    /// 发表评论的验证,GuestBookAddValidate也用它验证留言
    /// </summary>
    public class CommentAddValidate : ValidateTemplete<Comment>
    {
        /// <summary>
        /// Cache key template: the client IP is appended after "IP", so each address has its own
        /// last-post entry.
        /// </summary>
        private static readonly string PostTimeKey = "LastPostTime:IP{0}";
        ICommentFormView commentForm;
        ICommentAction<Comment> commentAction;

        public CommentAddValidate(ICommentFormView commentForm)
        {
            this.commentForm = commentForm;
        }

        public CommentAddValidate(ICommentFormView commentForm, ICommentAction<Comment> action)
            : this(commentForm)
        {
            this.commentAction = action;
        }

        public override void checkPower()
        {
            // The site-wide comment switch applies only when a comment action is present. A value
            // of 0 rejects the post.
            if (commentAction != null && BlogInfo.Instance().EnableComment == 0)
                throw new Exception("禁用评论");
            // A group Post level below 1 rejects the post.
            if (power.Post < 1)
                throw new Exception("没有发表的权限");
        }

        /// <summary>
        /// 同一IP两次发表的间隔不能小于minPostDuration秒
        /// </summary>
        public void checkPostDuration()
        {
            // No cache entry means no limit, as on the first post or after the entry expires. For
            // example, with minPostDuration 30 and a last post 12 seconds ago, 12 < 30 and the
            // post is rejected.
            object last = ContentCache.Instantiate()[string.Format(PostTimeKey, RequestWrapper.IP)];
            if (last != null && DateTime.Now.Subtract((DateTime)last).TotalSeconds < BlogInfo.Instance().GetSetting("minPostDuration").Value0)
                throw new Exception("发表太快,请稍后再试");
        }

        /// <summary>
        /// 游客使用已注册的名称时须填写该用户的密码
        /// </summary>
        public void checkLogin()
        {
            // Only users whose GroupID is 2 reach the name check. Every other group returns at
            // once.
            if (BlogInfo.Instance().CurrentUser.GroupID != 2)
                return;
            // An unregistered name is accepted without any password.
            User user = UserData.GetUserByName(commentForm.username);
            if (user == null)
                return;
            // The typed password is hashed with SHA1 before being compared against the stored
            // user.
            if (string.IsNullOrEmpty(commentForm.password)
                || !DbProvider.Instance().ValidateUser(user.UserName, StringSecurity.StringToSHA1Hash(commentForm.password)))
                throw new Exception("该名称已被注册,请填写正确的密码");
            // Attaches the comment to the registered user whose name and password matched.
            if (commentAction != null)
                commentAction.Entity.AuthorID = user.UserID;
        }

        public override void checkArgument()
        {
            // Null, empty and whitespace-only values are all rejected.
            if (string.IsNullOrEmpty(commentForm.username) || commentForm.username.Trim().Length == 0)
                throw new Exception("请填写名称");
            if (string.IsNullOrEmpty(commentForm.content) || commentForm.content.Trim().Length == 0)
                throw new Exception("请填写内容");
            // The maximum length is compared against the raw, untrimmed content.
            if (commentForm.content.Length > BlogInfo.Instance().GetSetting("maxCommentLength").Value0)
                throw new Exception("内容太长");
            // A link count equal to MaxCommentURLCount still passes. Only a count above it fails.
            if (HtmlHelper.CheckHyperlinkCount(commentForm.content) > BlogInfo.Instance().MaxCommentURLCount)
                throw new Exception("内容中的链接太多");
            if (commentAction != null)
            {
                // 屏蔽词:替换模式的词语换掉
                bool passed;
                // Filters the action's entity content, not the form text. Replaceable words are
                // changed in place, and passed comes back false for words that block the post.
                commentAction.Entity.Content = LBSTextHelper.WordFilter(commentAction.Entity.Content, out passed);
                if (!passed)
                    throw new Exception("内容中含有屏蔽词");
                // The comment's LogID must name an existing, unlocked article.
                Article art = ArticleData.GetArticleByID(commentAction.Entity.LogID);
                if (art == null || art.Locked)
                    throw new Exception("文章不存在或已锁定");
            }
            // 这是最后一步检查,通过后记下发表时间
            ContentCache.Instantiate().Insert(string.Format(PostTimeKey, RequestWrapper.IP), DateTime.Now, CacheDuration.Medium);
        }

        public override void checkEntity()
        {
        }

        public override void checkPowerAgain()
        {
        }

        /// <summary>
        /// Replaces the base sequence: it takes no entity, so Entity is never set, and checkEntity
        /// and checkPowerAgain are not called.
        /// </summary>
        public void Validate(CallValid valid, CallError error)
        {
            try
            {
                checkPower();
                checkPostDuration();
                checkLogin();
                checkArgument();
            }
            catch (Exception e)
            {
                // A failing check stops the later checks, so checkArgument never records a post
                // time for a rejected post.
                error.Invoke(e.Message);
                return;
            }
            valid.Invoke();
        }
    }
}
