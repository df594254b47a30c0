using _3S.ElreVia.TaskConfig;
using CdsObjectsHelper.Objects;

namespace CdsObjectsHelper.Editors
{
    /// <summary>
    /// The finder of one piece of work with the editors its objects are edited through, saved
    /// together.
    /// </summary>
    public interface IEditorFinder
    {
        IFinder Finder { get; }

        IGroupEditors Editors { get; }

        /// <summary>
        /// The editor of the named task of the finder's application.
        /// </summary>
        IEditorObject<ITaskObject> GetTaskEditor(string taskName);
    }
}
