// Stand-in for the host platform: how an editor page is found and helped: its identifier, its online mode.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IEditorPageAppearance
    {
        string PageIdentifier { get; }
    }

    public interface IEditorPageAppearance2 : IEditorPageAppearance
    {
    }

    /// <summary>A page that follows the online mode, with the controls that stay usable while online.</summary>
    public interface IEditorPageAppearance3 : IEditorPageAppearance2
    {
        System.Collections.Generic.IList<System.Windows.Forms.Control> OnlineModeExcludeList { get; }

        bool IsOnline { set; }
    }
}
