// Stand-in for the host platform: an object of the in-memory object manager, read or taken for modification (also its stub).
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class MetaObject : IMetaObject2, IMetaObjectStub, ICloneable
    {
        internal MetaObject(MetaObjectStub stub, bool isToModify)
        {
            Stub = stub;
            IsToModify = isToModify;
        }

        public int ProjectHandle => Stub.ProjectHandle;

        public Guid ObjectGuid => Stub.ObjectGuid;

        public string Name => Stub.Name;

        public IObject Object => Stub.Object;

        public Guid ParentObjectGuid => Stub.ParentObjectGuid;

        public bool IsToModify { get; }

        public Guid[] SubObjectGuids => Stub.SubObjectGuids;

        internal MetaObjectStub Stub { get; }

        /// <summary>Stores the object taken for modification through the object manager.</summary>
        public void Save(bool bRemoveFromCache, object context)
        {
            Components.ComponentManager.Singleton.GetSystemInstance<IObjectManager>().SetObject(this, true, context);
        }

        public void Save(bool bRemoveFromCache) => Save(bRemoveFromCache, null);

        public IObjectProperty[] Properties => Stub.Properties;


        public void ReplaceObject(IObject obj)
        {
            if (!IsToModify)
            {
                throw new InvalidOperationException("The object " + Name + " was not taken for modification.");
            }
            Stub.Object = obj;
        }

        /// <summary>The copy holds a copy of the object when the object can be copied, else the object itself.</summary>
        public object Clone()
        {
            IObject copy = Object is ICloneable cloneable ? (IObject)cloneable.Clone() : Object;
            var clone = new MetaObject(new MetaObjectStub(ProjectHandle, ObjectGuid, ParentObjectGuid, Name, copy), IsToModify);
            if (copy is DeviceObject.DeviceObject device)
            {
                device.MetaObject = clone;
            }
            return clone;
        }

        public int Index => Stub.Index;

        public Type ObjectType => Stub.ObjectType;

        public Type[] EmbeddedObjectTypes => Stub.EmbeddedObjectTypes;
    }
}
