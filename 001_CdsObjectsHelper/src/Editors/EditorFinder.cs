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
            return Editors.GetEditorObject<ITaskObject>(ObjectRef.ToObjectRef(Finder.GetTask(taskName)));
        }
    }
}
