using System;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.DeviceData;
using Hadron.Devices.DeviceData.Modules.PowerSupply;
using Xunit;

namespace Tests.Parts
{
    public class HadronDevicesTests
    {
        [Fact]
        public void APowerSupplyModuleSuppliesTheCurrentItsDeviceNames()
        {
            var project = CorePlatform.CreateProject();
            var module = new DeviceObject { DeviceIdentification = new DeviceIdentification { Id = "074B HX8100" } };
            module.Connectors.Add(new Connector { ConnectorRole = ConnectorRole.Child }.Add(2231369728L, "2000"));
            var guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), module, "HX8100", -1);
            var configuration = Configuration.CreateEmpty();
            configuration.SetProjectHandleAndTargetId(project.Handle, project.Plc);

            var data = new HX8100Data(guid, configuration);

            // A module draws current (negative); a power supply gives it (positive).
            Assert.Equal(2000, data.CurrentConsumption);
        }
    }
}
