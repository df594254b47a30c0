// Stand-in for the host platform: the stub of an object the in-memory object manager holds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Core.Objects
{
    public class MetaObjectStub : IMetaObjectStub
    {
        internal MetaObjectStub(int projectHandle, Guid objectGuid, Guid parentObjectGuid, string name, IObject obj)
        {
            ProjectHandle = projectHandle;
            ObjectGuid = objectGuid;
            ParentObjectGuid = parentObjectGuid;
            Name = name;
            Object = obj;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        public Guid ParentObjectGuid { get; internal set; }

        public string Name { get; internal set; }

        public Guid[] SubObjectGuids => SubObjects.ToArray();

        public Type ObjectType => Object.GetType();

        internal IObject Object { get; set; }

        /// <summary>The properties the object carries: a device its identification, an explicit connector its module type.</summary>
        public IObjectProperty[] Properties
        {
            get
            {
                var properties = new List<IObjectProperty>();
                if (Object is DeviceObject.IDeviceObject device)
                {
                    properties.Add(new DeviceObject.DeviceProperty(device.DeviceIdentification));
                }
                if (Object is DeviceObject.IExplicitConnector connector)
                {
                    properties.Add(new DeviceObject.ExplicitConProperty(connector.ModuleType));
                }
                properties.AddRange(AddedProperties);
                return properties.ToArray();
            }
        }

        internal List<Guid> SubObjects { get; } = new List<Guid>();

        /// <summary>The properties added to the object (build, SFC settings and the like).</summary>
        internal List<IObjectProperty> AddedProperties { get; } = new List<IObjectProperty>();

        internal MetaObjectStub Parent { get; set; }

        public int Index => Parent == null ? -1 : Parent.SubObjects.IndexOf(ObjectGuid);

        /// <summary>The types of the embedded objects the object's properties hold.</summary>
        public Type[] EmbeddedObjectTypes => Object.GetType().GetProperties()
            .Where(p => typeof(IEmbeddedObject).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0)
            .Select(p => p.GetValue(Object)).OfType<IEmbeddedObject>().Select(e => e.GetType()).ToArray();
    }
}
