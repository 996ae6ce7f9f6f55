/*
 * Event argument types that carry the comment a comment operation concerns. Each subclass names
 * the operation, so handlers of the comment presenter's events can tell them apart by type.
 */
using System;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
    /// <summary>
    /// 评论MVP使用的EventArgs,用于传递评论的信息
    /// </summary>
    public class CommentEventArgs : EventArgs
    {
        Comment _comm;
        /// <summary>
        /// Leaves Comm null.
        /// </summary>
        public CommentEventArgs() { }
        public CommentEventArgs(Comment comm)
        { _comm = comm; }
        /// <summary>
        /// Read-only; the comment is fixed when the arguments are created.
        /// </summary>
        public Comment Comm { get { return _comm; } }

    }

    public class CommentUpdateEventArgs : CommentEventArgs
    {
        public CommentUpdateEventArgs(Comment comm) : base(comm) { }
    }
    public class CommentSelectEventArgs : CommentEventArgs
    {
        public CommentSelectEventArgs(Comment comm) : base(comm) { }
    }
    public class CommentInsertEventArgs : CommentEventArgs
    {
        public CommentInsertEventArgs(Comment comm) : base(comm) { }
    }
    public class CommentDeleteEventArgs : CommentEventArgs
    {
        public CommentDeleteEventArgs(Comment comm) : base(comm) { }
    }
}
