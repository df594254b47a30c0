/*
 * Decides whether a device accepts Modbus binding control. The device must match one of two Modbus
 * server identities, and it must not be a sub-object of an Ethernet connector on a particular
 * module type among the modules found for it. Its CPU must also have a specific Ethernet-port
 * parameter set to true. The checks are joined with &&, so the later ones, which walk the device
 * tree, run only when the earlier ones pass.
 */
namespace Evsatro.DiagramEditor
{
    using CodeObject;
    using global::CodeBase;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [TypeGuid("{AF3D754B-DCF5-4839-815D-558BC17FDAC5}")]
    public class ModbusBindingControlProvider : Modbus.Server.IModbusBindingControlProvider
    {
        public bool IsModbusBindingControlAcceptedByDevice(IMetaObjectStub deviceStub)
        {
            return IsModbusServer(deviceStub) && IsNotChildOfNx5000(deviceStub) && IsModbusBindingControlAcceptedByTarget(deviceStub);
        }

        private bool IsModbusServer(IMetaObjectStub deviceStub)
        {
            return Devicer.IsDevice(deviceStub, 43111, "1026 F001")
                || Devicer.IsDevice(deviceStub, 43111, "1026 G001");
        }

        private bool IsNotChildOfNx5000(IMetaObjectStub deviceStub)
        {
            List<IMetaObjectStub> nx5000ChildParents = AP.NextoSystem.GetModulesFrom(deviceStub)
                                                                    .Where(stub => NextoModule.NX5000.IsDevice(stub))
                                                                    .SelectMany(stub => EthernetHelper.GetEthernetConnectors(stub))
                                                                    .ToList();
            // With no such connectors collected, the device cannot be a child of one.
            if (nx5000ChildParents.Count == 0)
            {
                return true;
            }

            // Rejects the device when its GUID appears among the sub-objects of any collected
            // connector.
            return !nx5000ChildParents.SelectMany(nx => nx.SubObjectGuids)
                                       .Contains(deviceStub.ObjectGuid);
        }

        private bool IsModbusBindingControlAcceptedByTarget(IMetaObjectStub refStub)
        {
            IMetaObjectStub nextoCpuStub = AP.NextoSystem.GetCpuDeviceFrom(refStub);
            IDeviceObject cpuObject = nextoCpuStub?.To<IDeviceObject>();

            // If no CPU is found, or it cannot be converted to a device object, the device is
            // rejected.
            if (cpuObject is null)
            {
                return false;
            }

            IConnector cpuEthernetPort = cpuObject.Connectors.Cast<IConnector>()
                                                             .FirstOrDefault(c => c.ModuleType == 63004);

            // A missing port, a missing parameter or a value that is not a boolean all make the
            // parse fail and reject the device; only a parsed true accepts it.
            return bool.TryParse(ParameterHelper.GetConnectorParameter(2147483767L, cpuEthernetPort)?.Value, out bool value)
                && value;
        }
    }
}
