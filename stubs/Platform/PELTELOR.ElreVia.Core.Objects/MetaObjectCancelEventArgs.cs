// Stand-in for the host platform: a modification request of an object that a generated-object protector may cancel.
namespace PELTELOR.ElreVia.Core.Objects
{
    public class MetaObjectCancelEventArgs : ObjectCancelEventArgs
    {
        public MetaObjectCancelEventArgs(IMetaObject metaObject)
            : base(metaObject.ProjectHandle, metaObject.ObjectGuid)
        {
            MetaObject = metaObject;
        }

        /// <summary>The object to be modified.</summary>
        public IMetaObject MetaObject { get; }
    }
}
