// Stand-in for the host platform: the factory of task configurations (below an application).
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.TaskConfig
{
    [TypeGuid("{4B0F1E62-8C3D-4A57-9E21-6D7C5B8A9F30}")]
    public class TaskConfigObjectFactory : IObjectFactory
    {
        public string Name => "Task Configuration";

        public string Description => "Task Configuration";

        public string ObjectBaseName => "Task Configuration";

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public Guid Namespace => Guid.Empty;

        public Type ObjectType => typeof(TaskConfigObject);

        public Type[] EmbeddedObjectTypes => new Type[0];

        public Control WizardPage => null;

        public Control ObjectNameControl => null;

        public bool AcceptsParentObject(IObject parentObject) => parentObject is ApplicationObject.IApplicationObject;

        public IObject Create() => new TaskConfigObject();

        public IObject Create(string[] stBatchArguments) => new TaskConfigObject();

        public void ObjectCreated(int nProjectHandle, Guid guidObject)
        {
        }
    }
}
