// Stand-in for the host platform: the basic device editor contract of a device's or a connector's editor (the one
// PELTELOR.ElreVia.DeviceEditor names).
namespace _3S.ElreVia.DeviceEditor
{
    public interface IBaseDeviceEditor : PELTELOR.ElreVia.DeviceEditor.IBaseDeviceEditor
    {
        IEditorPage[] Pages { get; }
    }

    public interface IBaseDeviceEditor2 : IBaseDeviceEditor
    {
    }
}
