// Stand-in for the host platform: how an editor page shows itself (its name and whether it has a tab).
namespace _3S.ElreVia.DeviceEditor
{
    public interface IEditorPageAppearance
    {
    }

    public interface IEditorPageAppearance2 : IEditorPageAppearance
    {
    }
}
