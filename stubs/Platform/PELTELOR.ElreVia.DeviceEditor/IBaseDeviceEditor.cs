// Stand-in for the host platform: the device editor and its pages.
namespace PELTELOR.ElreVia.DeviceEditor
{
    public interface IBaseDeviceEditor
    {
    }

    public interface IEditorPage
    {
    }
}
