/*
 * Contract for two read-write flags, enableRegister and isRegister.
 */
namespace WELLEVAN.Views
{
    public interface IRegisterView
    {
      
        bool enableRegister { get; set; }
        bool isRegister { get; set; }
    }
}
