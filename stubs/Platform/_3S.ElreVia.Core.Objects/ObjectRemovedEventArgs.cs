// Stand-in for the host platform: tells which object was removed.
namespace _3S.ElreVia.Core.Objects
{
    public class ObjectRemovedEventArgs : ObjectEventArgs
    {
        public ObjectRemovedEventArgs(IMetaObject metaObject)
            : base(metaObject.ProjectHandle, metaObject.ObjectGuid)
        {
            MetaObject = metaObject;
        }

        public IMetaObject MetaObject { get; }
    }
}
