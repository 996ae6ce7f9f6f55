/*
 * View contract for a comment list. The presenter fills CommentList, EnableComment and pageUrl,
 * and reads catID and userID.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
    public interface ICommentListView
    {
        List<Comment> CommentList { get; set; }
        bool EnableComment { get; set; }
        int catID { get; }
        int userID { get; }
        string pageUrl { get; set; }
    }
}
