using Evsatro.DiagramEditor;
using Xunit;

namespace Tests.Parts
{
    public class EvsatroDevicesTests
    {
        [Fact]
        public void OldVersionMapGivesTheSoftwareVersionOfAnOutdatedFirmware()
        {
            var map = CorePlatform.Get<IMappingDeviceVersions>();
            Assert.Equal("3.32.300.00", map.GetOldSoftwareVersion("160E A003", "1.2.2.10"));
            Assert.Equal(string.Empty, map.GetOldSoftwareVersion("160E A003", "9.9.9.9"));
        }
    }
}
