// Stand-in for the host platform: the open editors.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Core
{
    public interface IEditorManager
    {
        IEditor[] GetEditors();

        void CloseEditor(IEditor editor);
    }
}
