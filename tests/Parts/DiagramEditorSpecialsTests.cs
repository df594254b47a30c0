/*
 * Checks that the Modbus COM port parameter updater turns on auto-reconnect only for a device
 * identified as a Modbus COM port. A Modbus TCP master gets a connector of the same module type
 * with the flag also at "FALSE", so the only difference between the two devices is their
 * DeviceIdentification. Both devices are added under the PLC, and the updater is run on a stub of
 * each.
 */
using System;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Specials.DeviceParameters;
using Xunit;

namespace Tests.Parts
{
    public class DiagramEditorSpecialsTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void AModbusComPortIsSetToReconnectAndOtherDevicesAreLeftAlone()
        {
            var project = CorePlatform.CreateProject();
            // The connector keeps a reference that the assertion reads after the updater has run.
            var comPort = new Connector { ModuleType = DeviceParameterHelper.ModbusComPortType }.Add(DeviceParameterHelper.ParameterModbusComPortAutoReconnect, "FALSE");
            var master = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = DeviceParameterHelper.ModbusComPortType, Id = DeviceParameterHelper.ModbusComPortId } };
            master.Connectors.Add(comPort);
            // Same module type and the same starting value as the COM port connector, so leaving
            // it alone must depend on the device and not on the connector.
            var other = new Connector { ModuleType = DeviceParameterHelper.ModbusComPortType }.Add(DeviceParameterHelper.ParameterModbusComPortAutoReconnect, "FALSE");
            var tcpMaster = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = DeviceParameterHelper.ModbusTcpMasterType, Id = DeviceParameterHelper.ModbusTcpMasterId } };
            tcpMaster.Connectors.Add(other);
            Guid masterGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), master, "Modbus_Master_COM_Port", -1);
            Guid tcpGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, Guid.NewGuid(), tcpMaster, "Modbus_TCP_Master", -1);

            ModbusComPortParameterUpdater.UpdateParameters(project.Stub(masterGuid));
            ModbusComPortParameterUpdater.UpdateParameters(project.Stub(tcpGuid));

            Assert.Equal("TRUE", comPort.GetParameter(DeviceParameterHelper.ParameterModbusComPortAutoReconnect).Value);
            // The TCP master's connector keeps "FALSE".
            Assert.Equal("FALSE", other.GetParameter(DeviceParameterHelper.ParameterModbusComPortAutoReconnect).Value);
        }
    }
}
