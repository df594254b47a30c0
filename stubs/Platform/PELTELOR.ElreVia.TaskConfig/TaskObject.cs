// Stand-in for the host platform: a task of a task configuration as the object manager holds it (its meta object).
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.TaskConfig
{
    public class TaskObject : ITaskObject
    {
        public IMetaObject MetaObject { get; set; }
    }
}
