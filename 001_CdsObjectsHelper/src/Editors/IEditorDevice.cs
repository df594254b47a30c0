using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Editors
{
    /// <summary>
    /// Edits a device object.
    /// </summary>
    public interface IEditorDevice : IEditorObject<IDeviceObject>
    {
    }
}
