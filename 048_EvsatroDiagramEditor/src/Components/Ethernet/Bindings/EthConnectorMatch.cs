/*
 * Decides which devices and connectors the Ethernet binding applies to. A device matches when its
 * Ethernet version index is at least 1, and within it the first connector that EthernetHelper
 * recognises as Ethernet is chosen.
 */
using System.Linq;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings
{
    public class EthConnectorMatch : IDeviceMatch2
    {
        public virtual bool IsMatch(IDeviceIdentification deviceIdentification)
        {
            if (EthernetSelector.GetDeviceVersionIndex(deviceIdentification) < 1)
            {
                return false;
            }
            return true;
        }

        public IConnector FindConnector(IConnectorCollection connectorCollection)
        {
            // Returns null when no connector qualifies.
            return connectorCollection.OfType<IConnector>().FirstOrDefault(IsValidConnector);
        }

        public bool IsValidConnector(IConnector connector)
        {
            return Evsatro.Devices.Configurations.Helpers.EthernetHelper.IsEthernetConnector(connector);
        }
    }
}
