// Stand-in for the host platform: the factory of POUs that other object factories wrap. The wrapping factories create the object themselves and only tell this one that it was created; nothing more is kept for a POU here.
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.POUObject
{
    [TypeGuid("{39C4ED2B-903C-464c-9041-7DF4ECEE9609}")]
    public class POUObjectFactory : IObjectFactory2
    {
        public string Name => "POU";

        public string Description => "POU";

        public string ObjectBaseName => "POU";

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public Guid Namespace => Guid.Empty;

        public Type ObjectType => typeof(IPOUObject);

        public Type[] EmbeddedObjectTypes => new Type[0];

        public Control WizardPage => null;

        public Control ObjectNameControl => null;

        public bool AcceptsParentObject(IObject parentObject) => true;

        public IObject Create() => throw new NotSupportedException("Only the wrapping factories create objects here.");

        public IObject Create(string[] stBatchArguments) => Create();

        public void ObjectCreated(int nProjectHandle, Guid guidObject)
        {
        }

        public void ObjectCreated(int nProjectHandle, Guid guidObject, string[] stBatchArguments)
        {
        }
    }
}
