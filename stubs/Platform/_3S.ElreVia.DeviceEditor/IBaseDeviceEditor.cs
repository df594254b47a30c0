// Stand-in for the host platform: the basic device editor contract of a connector editor.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IBaseDeviceEditor
    {
        IEditorPage[] Pages { get; }
    }

    public interface IBaseDeviceEditor2 : IBaseDeviceEditor
    {
    }
}
