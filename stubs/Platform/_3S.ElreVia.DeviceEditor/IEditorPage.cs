// Stand-in for the host platform: a page of a connector editor.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IEditorPage
    {
    }

    public interface IEditorPage2 : IEditorPage
    {
    }

    public interface IEditorPage3 : IEditorPage2
    {
    }
}
