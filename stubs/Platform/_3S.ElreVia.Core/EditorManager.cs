// Stand-in for the host platform: holds the open editors; closing one saves what it holds for modification and drops it.
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Core
{
    public class EditorManager : IEditorManager
    {
        private readonly List<IEditor> _editors = new List<IEditor>();

        public void Add(IEditor editor) => _editors.Add(editor);

        public IEditor[] GetEditors() => _editors.ToArray();

        public void CloseEditor(IEditor editor)
        {
            editor.Save(true);
            _editors.Remove(editor);
        }
    }
}
