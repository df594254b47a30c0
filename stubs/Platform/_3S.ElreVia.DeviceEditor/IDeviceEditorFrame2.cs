// Stand-in for the host platform: a device editor frame that is a view of its own and lists the editors
// (device and connector editors) whose pages it shows.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IDeviceEditorFrame2 : IDeviceEditorFrame
    {
        IBaseDeviceEditor[] BaseDeviceEditors { get; }
    }
}
