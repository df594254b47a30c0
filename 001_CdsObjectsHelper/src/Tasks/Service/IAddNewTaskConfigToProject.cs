using CodeObject;

namespace CdsObjectsHelper.Tasks.Service
{
    /// <summary>
    /// Adds the task configuration to the active application.
    /// </summary>
    public interface IAddNewTaskConfigToProject
    {
        ObjectRef Execute(string name);
    }
}
