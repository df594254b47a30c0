/*
 * Covers two start-up parts: the devices loader and the project updates validator. The loader test
 * writes a device description into a Devices folder next to the test assembly and runs the
 * loader's system-instance callback directly. It then expects the built-in device to take that
 * description's type and version. The validator is created by its guid and must refuse an
 * identification that matches no known CPU.
 */
using _3S.ElreVia.Core;
using Evsatro.Devices;
using Evsatro.DiagramEditor;
using Xunit;

namespace Tests.Parts
{
    public class DiagramEditorStartTests
    {
        [Fact]
        public void TheDevicesLoaderGivesABuiltInDeviceTheTypeAndVersionOfItsNewestInstalledDescription()
        {
            CorePlatform.Get<IEngine>();
            string id = Evsatro.Devices.ShapeControllers.Modules.NJ2001.DeviceIdentificationId;
            // The Devices folder sits beside the test assembly; CreateDirectory does nothing if
            // the folder already exists.
            string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(DiagramEditorStartTests).Assembly.Location), "Devices");
            System.IO.Directory.CreateDirectory(folder);
            // The id is written in lower case, so the loader has to match ids regardless of case
            // for the device to pick up this description.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "nj2001.xml"), "<DeviceDescription><DeviceIdentification><Type>4098</Type><Id>"
                + id.ToLowerInvariant() + "</Id><Version>99.0.0.0</Version></DeviceIdentification><Name>nj2001</Name></DeviceDescription>");

            // The callback is called directly instead of waiting for the component manager to call
            // it.
            new DevicesLoader().OnAllSystemInstancesAvailable();

            var device = DeviceBuilder.FindDeviceById(id);
            Assert.Equal(4098, device.DeviceType);
            Assert.Equal("99.0.0.0", device.DeviceVersion);
        }

        [Fact]
        public void TheProjectUpdatesValidatorRefusesAControllerOfNoKnownCpu()
        {
            CorePlatform.Get<IEngine>();
            var validator = _3S.ElreVia.Core.Components.ComponentManager.Singleton.InstanceFactory.CreateInstance<ProjectUpdate.IUpdateValidator>(new System.Guid("{F497C205-C3BD-4ACC-AB16-25F2C0D0B13D}"));
            // The same unknown identification is passed as both arguments.
            var unknown = new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = 4096, Id = "0000 0099", Version = "1.0.0.0" };

            Assert.False(validator.IsAcceptedDevice(unknown, unknown));
            // The profile check also refuses the unknown device.
            Assert.False(validator.IsAcceptedProfile(unknown, "MasterTool IEC XE 3.77"));
        }
    }
}
