// Stand-in for the host platform: the task configuration of an application.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.TaskConfig
{
    public class TaskConfigObject : ITaskConfigObject
    {
        public IMetaObject MetaObject { get; set; }
    }
}
