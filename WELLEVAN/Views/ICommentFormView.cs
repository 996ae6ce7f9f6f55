/*
 * Contract for a comment form's username, password, register flag and content text.
 */
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
   public interface ICommentFormView
    {
       string username { get; set; }
       string password { get; set; }
       bool register { get; set; }
       string content { get; set; }
    }
}
