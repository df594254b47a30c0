/*
 * Decides whether the Modbus connector editor applies to a device connector and, if so, builds it.
 * GetMatch and Create share the same two checks. AcceptObject first excludes four specific device
 * Ids, and DetectModbusDevice then requires the device's categories, the connector's ModuleType
 * and the device Id to agree on one of four combinations. GetMatch reports 1000 when both checks
 * pass and -1 otherwise. Create also returns null for module identifications, so a module can
 * match without getting an editor.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
    [TypeGuid("f664fa3c-3c02-43b5-955c-bbc9e8341a20")]
    public class ModbusConnectorEditorFactory : _3S.ElreVia.DeviceEditor.IConnectorEditorFactory
    {
        public _3S.ElreVia.DeviceEditor.IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, _3S.ElreVia.DeviceEditor.HideParameterDelegate paramFilter)
        {
            if (AcceptObject(deviceObject))
            {
                // Modules are refused before detection runs, even when their category, module type
                // and Id would pass the four tests.
                if (deviceObject.DeviceIdentification is IModuleIdentification)
                    return null;
                // A device that is none of the built-in Modbus devices gets no editor.
                IDeviceIdentification modbusDeviceId = DetectModbusDevice(deviceObject, connector);
                if (modbusDeviceId == null)
                    return null;
                return new ModbusConnectorEditor(modbusDeviceId);
            }
            return null;
        }

        public int GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            if (AcceptObject(deviceObject))
            {
                if (DetectModbusDevice(deviceObject, connector) != null)
                    return 1000;
                return -1;
            }
            return -1;
        }

        /// <summary>
        /// Returns the device's own identification when one of four pairings holds. Each pairing
        /// needs the same number both among the device's categories and as the connector's
        /// ModuleType, plus one specific Id. For example, categories containing 43111, a connector
        /// ModuleType of 43111 and Id 1026 F001 pass the first test. The same device on a connector
        /// of type 43112 fails all four tests, because the Id no longer fits, and yields null.
        /// </summary>
        private static IDeviceIdentification DetectModbusDevice(IDeviceObject deviceObject, IConnector connector)
        {
            if (Devices.DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43111) &&
                connector.ModuleType == 43111 &&
                deviceObject.DeviceIdentification.Id == "1026 F001")
            {
                return deviceObject.DeviceIdentification;
            }
            if (Devices.DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43121) &&
                connector.ModuleType == 43121 &&
                deviceObject.DeviceIdentification.Id == "1026 F003")
            {
                return deviceObject.DeviceIdentification;
            }
            if (Devices.DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43112) &&
                connector.ModuleType == 43112 &&
                deviceObject.DeviceIdentification.Id == "1026 F002")
            {
                return deviceObject.DeviceIdentification;
            }
            if (Devices.DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43122) &&
                connector.ModuleType == 43122 &&
                deviceObject.DeviceIdentification.Id == "1026 F004")
            {
                return deviceObject.DeviceIdentification;
            }
            return null;
        }

        /// <summary>
        /// Returns false for exactly four Ids, which blocks both GetMatch and Create. Every other
        /// Id is accepted here, including Ids that DetectModbusDevice later rejects.
        /// </summary>
        private static bool AcceptObject(IDeviceObject deviceObject)
        {
            bool mpx = deviceObject.DeviceIdentification.Id == "1026 F012";
            bool mpxHmi = deviceObject.DeviceIdentification.Id == "1026 F014";
            bool mpxExpansion = deviceObject.DeviceIdentification.Id == "1026 G001";
            bool mbx = deviceObject.DeviceIdentification.Id == "1026 G003";
            if (mpx || mpxHmi || mpxExpansion || mbx)
                return false;
            return true;
        }
    }
}
