/*
 * Declares a one-method command contract; implementers put their action in Excute.
 */
namespace WELLEVAN.Web.UI
{
    public interface ICommand
    {
        void Excute();
    }
}
