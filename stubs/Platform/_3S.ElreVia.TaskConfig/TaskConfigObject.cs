// Stand-in for the host platform: the task configuration of an application; its tasks are the
// task objects below it in the object manager.
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.TaskConfig
{
    [_3S.ElreVia.Core.Components.TypeGuid("{AE1DE277-A207-4a28-9EFB-456C06BD52F3}")]
    public class TaskConfigObject : ITaskConfigObject
    {
        public IMetaObject MetaObject { get; set; }

        public ITaskObject[] Tasks
        {
            get
            {
                if (MetaObject == null)
                {
                    return new ITaskObject[0];
                }

                var objects = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
                return MetaObject.SubObjectGuids
                    .Select(guid => objects.GetObjectToRead(MetaObject.ProjectHandle, guid).Object)
                    .OfType<ITaskObject>()
                    .ToArray();
            }
        }
    }
}
