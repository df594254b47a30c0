// Stand-in for the host platform: the task configuration of an application.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.TaskConfig
{
    [_3S.ElreVia.Core.Components.TypeGuid("{AE1DE277-A207-4a28-9EFB-456C06BD52F3}")]
    public class TaskConfigObject : ITaskConfigObject
    {
        public IMetaObject MetaObject { get; set; }
    }
}
