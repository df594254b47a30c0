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
    }
}
