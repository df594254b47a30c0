using _3S.ElreVia.TaskConfig;
using CdsObjectsHelper.Objects;
using CodeObject;

namespace CdsObjectsHelper.Editors
{
    public class EditorFinder : IEditorFinder
    {
        public EditorFinder(IFinder finder, IGroupEditors editors)
        {
            Finder = finder;
            Editors = editors;
        }

        public IFinder Finder { get; }

        public IGroupEditors Editors { get; }

        public IEditorObject<ITaskObject> GetTaskEditor(string taskName)
        {
            // null when the application holds no task of the name, as the callers check
            var task = Finder.GetTask(taskName);
            return task == null ? null : Editors.GetEditorObject<ITaskObject>(ObjectRef.ToObjectRef(task));
        }
    }
}
