/*
 * Contract for a view with a success message and a one-string ShowErrorMsg method.
 */
namespace WELLEVAN.Views
{
   public interface ISuccessView
    {
       void ShowErrorMsg(string error);
       string SuccessMsg { get; set; }
    }
}
