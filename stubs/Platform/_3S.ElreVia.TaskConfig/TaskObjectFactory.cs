// Stand-in for the host platform: the factory of tasks of the task configuration.
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.TaskConfig
{
    [TypeGuid("{92f182d0-762c-4387-ae7f-afbcab879802}")]
    public class TaskObjectFactory : IObjectFactory
    {
        public string Name => "Task";

        public string Description => "Task";

        public string ObjectBaseName => "Task";

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public Guid Namespace => Guid.Empty;

        public Type ObjectType => typeof(TaskObject);

        public Type[] EmbeddedObjectTypes => new Type[0];

        public Control WizardPage => null;

        public Control ObjectNameControl => null;

        public bool AcceptsParentObject(IObject parentObject) => parentObject is ITaskConfigObject;

        public IObject Create() => new TaskObject();

        public IObject Create(string[] stBatchArguments) => new TaskObject();

        public void ObjectCreated(int nProjectHandle, Guid guidObject)
        {
        }
    }
}
