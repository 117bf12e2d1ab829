namespace ACLI
{
    /// <summary>Access-list object; the code only creates it.</summary>
    public class Acl
    {
        public Acl(int AccountId)
        {
        }
    }
}
