// Stand-in for the host platform: a factory of the host's own object kinds (POUs, data types,
// actions, ...): its name, the type of the objects it makes and the parent objects it takes.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public abstract class ObjectFactory : IObjectFactory
    {
        private readonly Type[] _parentTypes;

        protected ObjectFactory(string stName, Type objectType, params Type[] parentTypes)
        {
            Name = stName;
            ObjectType = objectType;
            _parentTypes = parentTypes;
        }

        public Guid Namespace => Guid.Empty;

        public Type ObjectType { get; }

        public string Name { get; }

        public string Description => Name;

        /// <summary>A new object of the factory's type.</summary>
        public virtual IObject Create() => (IObject)Activator.CreateInstance(ObjectType, true);

        public virtual IObject Create(string[] stBatchArguments) => Create();

        /// <summary>The host's own factories need nothing more once the object is in the project.</summary>
        public virtual void ObjectCreated(int nProjectHandle, Guid guidObject)
        {
        }

        /// <summary>Objects go below an object of one of the parent types (or at the top with no types).</summary>
        public bool AcceptsParentObject(IObject parentObject)
        {
            if (_parentTypes.Length == 0)
                return parentObject == null;
            return parentObject != null && Array.Exists(_parentTypes, t => t.IsInstanceOfType(parentObject));
        }

        public string ObjectBaseName => Name.Replace(" ", "");

        public System.Drawing.Icon SmallIcon => null;

        public System.Drawing.Icon LargeIcon => null;

        public Type[] EmbeddedObjectTypes => new Type[0];

        /// <summary>The host's own kinds take only a name, so they show no wizard page.</summary>
        public System.Windows.Forms.Control WizardPage => null;

        public System.Windows.Forms.Control ObjectNameControl => null;
    }
}
