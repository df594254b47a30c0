// Stand-in for the host platform (one host under two namespaces): an object the second namespace's object manager
// holds, as this namespace's object manager hands it out to read. Its meta object names it, its parent and the
// objects below it; the object is of none of this namespace's object types.
namespace _3S.ElreVia.Core.Objects
{
    public sealed class SecondNamespaceObject : IObject
    {
        private SecondNamespaceObject(PELTELOR.ElreVia.Core.Objects.IObject obj)
        {
            Object = obj;
        }

        public IMetaObject MetaObject { get; private set; }

        /// <summary>The object as the second namespace holds it.</summary>
        public PELTELOR.ElreVia.Core.Objects.IObject Object { get; }

        internal static IMetaObject Read(PELTELOR.ElreVia.Core.Objects.MetaObject stored)
        {
            var obj = new SecondNamespaceObject(stored.Object);
            var stub = new MetaObjectStub(stored.ProjectHandle, stored.ObjectGuid, stored.ParentObjectGuid, stored.Name, obj);
            stub.SubObjects.AddRange(stored.SubObjectGuids);
            obj.MetaObject = new MetaObject(stub, false);
            return obj.MetaObject;
        }
    }
}
