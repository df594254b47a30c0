// Stand-in for the host platform: a task of an application's task configuration (an object of the project tree).
namespace PELTELOR.ElreVia.TaskConfig
{
    public interface ITaskObject : Core.Objects.IObject
    {
    }
}
