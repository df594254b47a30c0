// Stand-in for the host platform: creates connector editors for the connectors it matches.
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditor
{
    public interface IConnectorEditorFactory
    {
        /// <summary>How well the factory fits the connector; 0 or less means not at all.</summary>
        int GetMatch(IDeviceObject deviceObject, IConnector connector);

        IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter);
    }
}
