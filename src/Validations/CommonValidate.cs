namespace Validations
{
    /// <summary>Input validation object; the code only creates it.</summary>
    public class CommonValidate
    {
    }
}
