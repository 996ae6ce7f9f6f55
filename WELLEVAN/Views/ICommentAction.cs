namespace WELLEVAN.Views
{
    /// <summary>
    /// 评论和留言的命令,由CommentListPresenter和GuestBookPresenter处理
    /// </summary>
    public interface ICommentAction<T> : IAction<T>
    {
    }
}
