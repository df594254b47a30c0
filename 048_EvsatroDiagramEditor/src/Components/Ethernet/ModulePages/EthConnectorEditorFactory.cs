/*
 * Offers the Ethernet connector editor for connectors whose device version index is at least 1,
 * the same threshold that EthConnectorMatch uses.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Components.Ethernet.ModulePages
{
    [TypeGuid("{3CF03F0B-5BF4-4822-A944-7830B45DA3A3}")]
    public class EthConnectorEditorFactory : IConnectorEditorFactory
    {
        public IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter)
        {
           // Each call returns a new editor regardless of the arguments.
           return new EthConnectorEditor();
        }

        public int GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            if (EthernetSelector.GetDeviceVersionIndex(deviceObject, connector) < 1)
                return -1;
            
            return 1000;
        }
    }
}
