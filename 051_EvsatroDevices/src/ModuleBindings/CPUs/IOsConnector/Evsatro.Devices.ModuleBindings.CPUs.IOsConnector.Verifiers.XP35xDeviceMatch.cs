/*
 * Recognizes XP350 and XP351 identification ids and picks the device's Nexto.IO connector.
 * IsDevice and IsMatch check against the same two-id array, and FindConnector filters the
 * connectors through IsValidConnector.
 */
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using System.Linq;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector
{
    public class XP35xDeviceMatch : IDeviceMatch2, IDeviceMatch
    {
        private static readonly string[] XP35xDeviceIds = new[]
        {
                XP350.DeviceIdentificationId, XP351.DeviceIdentificationId
            };

        public static bool IsDevice(string deviceIdentificationId)
        {
            return XP35xDeviceIds.Contains(deviceIdentificationId);
        }

        public IConnector FindConnector(IConnectorCollection connectorCollection)
        {
            // OfType skips entries that are not IConnector, and the result is null when no
            // connector has interface Nexto.IO.
            return connectorCollection.OfType<IConnector>()
                .Where(IsValidConnector).FirstOrDefault();
        }

        public bool IsMatch(IDeviceIdentification deviceIdentification)
        {
            return CodeObject.Devicer.IsDevice(deviceIdentification, 0x9C81, XP35xDeviceIds);
        }

        public bool IsValidConnector(IConnector connector)
        {
            return connector.Interface == "Nexto.IO";
        }
    }
}
