/*
 * Resolves a stub to its meta object through the object manager, using the stub's project handle
 * and object GUID.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;

namespace CodeBase.Extensions
{
    public static class MetaObjectStubExtensions
    {
        /// <summary>The stub's meta object, read or taken for modification.</summary>
        public static IMetaObject ToMetaObject(this IMetaObjectStub stub, bool toModify)
        {
            // True asks for a modifiable object and false for a read-only one.
            return toModify ? SystemInstances.ObjectMgr.GetObjectToModify(stub.ProjectHandle, stub.ObjectGuid)
                            : SystemInstances.ObjectMgr.GetObjectToRead(stub.ProjectHandle, stub.ObjectGuid);
        }
    }
}
