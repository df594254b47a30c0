using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Editors
{
    /// <summary>
    /// Edits a device object.
    /// </summary>
    public interface IEditorDevice : IEditorObject<IDeviceObject>
    {
        /// <summary>The editor of the device's connector of the id.</summary>
        IEditorConnector CreateEditorConnector(int connectorId);

        /// <summary>Sets the value text of the parameter of the connector of the id; false if the parameter is missing.</summary>
        bool TrySetValue(string value, int connectorId, long parameterId);
    }
}
