// Stand-in for the host platform: the task configuration object of an application.
namespace _3S.ElreVia.TaskConfig
{
    public interface ITaskConfigObject : _3S.ElreVia.Core.Objects.IObject
    {
        /// <summary>The tasks of the configuration.</summary>
        ITaskObject[] Tasks { get; }
    }
}
