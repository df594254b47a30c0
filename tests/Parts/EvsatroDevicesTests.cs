using _3S.ElreVia.Core;
using CodeBase;
using Evsatro.Devices;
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

        [Fact]
        public void CategoryTreeWalksTheHostCategoriesAndGivesTheDeviceImage()
        {
            CorePlatform.Get<IEngine>();
            // The categories read the OEM file of the program's folder, as the program sets it up.
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(typeof(EvsatroDevicesTests).Assembly.Location)));
            Assert.Equal(new[] { DeviceCategories.ProfibusCategory, DeviceCategories.FieldbusDevicesCategory, DeviceCategories.DPSlaveCategory, DeviceCategories.ModulesCategory },
                DeviceCategories.GetCategoryAncestors(DeviceCategories.DPSlaveDeviceCategory));
            Assert.True(DeviceCategories.IsDescendetCategory(new[] { DeviceCategories.DPMasterCategory }, DeviceCategories.FieldbusDevicesCategory));
            Assert.Equal(60, DeviceCategories.ToBitmap(DeviceCategories.DigitalIOInputCategory, 2, DeviceCategories.NextoFamilyId).Width);
            Assert.Null(DeviceCategories.ToBitmap(DeviceCategories.CablesCategory, 1, DeviceCategories.NextoFamilyId));
        }
    }
}
