// Stand-in for the host platform: the editors that are open on objects.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Core
{
    public interface IEditorManager
    {
        IEditor[] GetEditors();

        IEditor GetCurrentEditor(int nProjectHandle, Guid objectGuid);

        void CloseEditor(IEditor editor);

        /// <summary>Saves what each open editor holds (commit: into the project).</summary>
        void SaveAllEditors(bool commit);
    }

    /// <summary>Holds the editors opened through it, the latest last.</summary>
    public class EditorManager : IEditorManager
    {
        private readonly List<IEditor> _editors = new List<IEditor>();

        public void OpenEditor(IEditor editor) => _editors.Add(editor);

        public void CloseEditor(IEditor editor) => _editors.Remove(editor);

        public IEditor[] GetEditors() => _editors.ToArray();

        public void SaveAllEditors(bool commit) => _editors.ToList().ForEach(e => e.Save(commit));

        /// <summary>The latest editor open on the object, or null.</summary>
        public IEditor GetCurrentEditor(int nProjectHandle, Guid objectGuid) =>
            _editors.LastOrDefault(e => e.ProjectHandle == nProjectHandle && e.ObjectGuid == objectGuid);
    }
}
