/*
 * Offers the Ethernet connector editor to the host. GetMatch scores 1000 when EthernetSelector
 * reports version 0 for the device and connector, and -1 otherwise.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.ModulePages.Eth0Connector
{
    [TypeGuid("e0b532de-967e-4f85-974f-d629a7c283bd")]
    public class Eth0ConnectorEditorFactory : IConnectorEditorFactory
    {
        #region IConnectorEditorFactory

        /// <summary>
        /// The device, connector and filter are ignored, and each call returns a new editor.
        /// </summary>
        public IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter)
        {
            return new Eth0ConnectorEditor();
        }

        public int GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            if (!EthernetSelector.IsVersion0(deviceObject, connector))
                return -1;

            return 1000;
        }

        #endregion IConnectorEditorFactory
    }
}
