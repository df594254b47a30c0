// Stand-in for the host platform: a task of the task configuration.
namespace _3S.ElreVia.TaskConfig
{
    public interface ITaskObject : _3S.ElreVia.Core.Objects.IObject
    {
    }
}
