using System.Linq;
using _3S.ElreVia.Core.Objects;

namespace CodeBase.Helper
{
    /// <summary>
    /// Finds the editor views that are open.
    /// </summary>
    public static class EditorViewHelper
    {
        /// <summary>The open editor of the type T on the object; null when none is open or the stub is null.</summary>
        public static T FindEditorView<T>(IMetaObjectStub objectStub) where T : class
        {
            if (objectStub == null)
            {
                return null;
            }
            return AP.Deps.Engine.EditorManager.GetEditors()
                .Where(editor => editor.ProjectHandle == objectStub.ProjectHandle && editor.ObjectGuid == objectStub.ObjectGuid)
                .OfType<T>()
                .LastOrDefault();
        }
    }
}
