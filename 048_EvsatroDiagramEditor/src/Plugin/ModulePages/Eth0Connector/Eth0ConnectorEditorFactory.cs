/*
 * Factory that offers Eth0ConnectorEditor for certain connectors: GetMatch scores a device and
 * connector pair, and Create returns a new editor while ignoring all of its arguments.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.Eth0Connector
{
    [TypeGuid("e0b532de-967e-4f85-974f-d629a7c283bd")]
    public class Eth0ConnectorEditorFactory : IConnectorEditorFactory
    {
        public IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter)
        {
            return new Eth0ConnectorEditor();
        }

        public int GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            // Example: a device in category 45000 with an IExplicitConnector of module type 60000
            // scores 1000; the same device with any other connector, or a device in neither
            // category, scores -1.
            if (DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43000)
                || DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 45000))
            {
                if (connector is IExplicitConnector && connector.ModuleType == 60000)
                {
                    return 1000;
                }
            }

            return -1;
        }
    }
}
