/*
 * Contract for a view that shows an error and holds one or many messages.
 */
namespace WELLEVAN.Views
{
   public interface IErrorView
    {
       void ShowErrorMsg(string error);
       string ErrorMsg { get; set; }
       string[] ErrorMsgs { get; set; }
    }
}
