/*
 * Contract for a view that supplies an article ID and holds comments.
 */
using System.Collections.Generic;
using WELLEVAN.Entity;


namespace WELLEVAN.Views
{
   public interface IArticleCommentView
    {
       IList<Comment> CommentList { get ; set ; }
       int artID      { get; }
    }
}
