namespace WELLEVAN.Validate
{
    public class UserValidValidate
    {
    }
}
