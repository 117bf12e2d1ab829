#region


#endregion



namespace BeldeRix
{
    public class Common
    {
        /// <summary>
        /// Returns the fixed base address, which ends with a double slash.
        /// </summary>
        public string GetURL()
        {
            return "https://sys1.wms-host.example//";
        }
    }
}
