/*
 * Decides which devices the mapping bindings apply to. A device matches when its identification Id
 * is in the shared I/O module list, and its connector is found through one shared connector-bind
 * attribute.
 */
using System;
using System.Linq;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.IoMappings
{
    class DeviceMatch : IDeviceMatch
    {
        private static readonly ConnectorBindAttribute connectorBind = new ConnectorBindAttribute("Nexto.CYTATRO");
        /// <summary>
        /// The list is fetched from the component manager on the first IsMatch call, not when the
        /// class loads, and that instance is reused afterwards.
        /// </summary>
        private static readonly Lazy<IIoModulesList> ioModulesList = new Lazy<IIoModulesList>(() => ComponentManager.Singleton.GetSystemInstance<IIoModulesList>());

        public IConnector FindConnector(IConnectorCollection connectorCollection)
        {
            return connectorBind.FindConnector(connectorCollection);
        }

        public bool IsMatch(IDeviceIdentification deviceIdentification)
        {
            return ioModulesList.Value.Contains(deviceIdentification.Id);
        }
    }
}
