using System;
using WELLEVAN.Entity;
using WELLEVAN.Framework;

namespace WELLEVAN.Views
{
    /// <summary>
    /// 评论MVP使用的EventArgs,用于传递评论的信息
    /// </summary>
    public class CommentEventArgs : EventArgs
    {
        Comment _comm;
        public CommentEventArgs() { }
        public CommentEventArgs(Comment comm)
        { _comm = comm; }
        public Comment Comm { get { return _comm; } }

    }

    public class CommentUpdateEventArgs : CommentEventArgs
    {
        public CommentUpdateEventArgs(Comment comm) : base(comm) { }
    }
}
