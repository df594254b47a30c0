// Stand-in for the host platform: the editor of a device, shown as pages in the device editor frame.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IDeviceEditor : IBaseDeviceEditor
    {
        IDeviceEditorFrame DeviceEditorFrame { get; set; }

        void Reload();

        void Save(bool bCommit);
    }
}
