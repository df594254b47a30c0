// Stand-in for the host platform: a page of a connector editor.
using System.Drawing;
using System.Windows.Forms;

namespace _3S.ElreVia.DeviceEditor
{
    public interface IEditorPage
    {
        string PageName { get; }

        Icon Icon { get; }

        Control Control { get; }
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
