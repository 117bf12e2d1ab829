namespace CheckACL
{
    /// <summary>Access check object; the code only creates it.</summary>
    public class ACLCheck
    {
        public ACLCheck(int AccountId)
        {
        }
    }
}
