// Stand-in for the host platform: a page of a connector editor.
namespace _3S.ElreVia.DeviceEditor
{
    /// <summary>Its name, icon and control are those of the page PELTELOR.ElreVia.DeviceEditor names.</summary>
    public interface IEditorPage : PELTELOR.ElreVia.DeviceEditor.IEditorPage
    {
    }

    public interface IEditorPage2 : IEditorPage
    {
    }

    public interface IEditorPage3 : IEditorPage2
    {
        /// <summary>Selects the text at the position (a search result found in the page).</summary>
        void Select(long nPosition, int nLength);
    }
}
