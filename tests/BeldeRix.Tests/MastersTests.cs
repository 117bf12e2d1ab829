using BeldeRix;
using Xunit;

namespace BeldeRix.Tests
{
    public class MastersTests
    {
        [Fact]
        public void BpCsvExtensionIsCheckedAgainstTheAllowedList()
        {
            Exp_Manager manager = new Exp_Manager(1);
            Assert.True(manager.ValidateFileExtension(".csv", ".csv,.txt"));
            Assert.False(manager.ValidateFileExtension(".xls", ".csv,.txt"));
        }
    }
}
