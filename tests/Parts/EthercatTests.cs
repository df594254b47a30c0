using _3S.ElreVia.Ethercat;
using Xunit;

namespace Tests.Parts
{
    public class EthercatTests
    {
        [Fact]
        public void NextFreeAddressFollowsTheRangeOfAChannel()
        {
            var range = new IecVariableRange(new IecVariable("%QB10"), 4);

            Assert.Equal("%QB14", (range.End + 1).ToString());
        }
    }
}
