/*
 * Declares a parameterless void CallValid delegate and an empty UserValidValidate class.
 */
namespace WELLEVAN.Validate
{
    public delegate void CallValid();

    public class UserValidValidate
    {
        public UserValidValidate()
        {
        }

    }

}
