// Stand-in for the host platform: the device editor and its pages.
namespace PELTELOR.ElreVia.DeviceEditor
{
    public interface IBaseDeviceEditor
    {
    }

    /// <summary>The device editor's page: the same page as _3S.ElreVia.DeviceEditor names it.</summary>
    public interface IEditorPage : _3S.ElreVia.DeviceEditor.IEditorPage
    {
    }
}
