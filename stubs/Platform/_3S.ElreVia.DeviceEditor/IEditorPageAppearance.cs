// Stand-in for the host platform: how an editor page is found and helped: its identifier.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IEditorPageAppearance
    {
        string PageIdentifier { get; }
    }

    public interface IEditorPageAppearance2 : IEditorPageAppearance
    {
    }
}
