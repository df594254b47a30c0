/*
 * Forwards object lookups to the object manager of the visual object environment. Each lookup
 * takes a project handle and an object GUID. One call returns the object for reading, the other
 * returns only its meta object stub.
 */
using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisuGenerated.PluginAccess
{
    /// <summary>The runtime model builder's access to the objects of the object manager.</summary>
    internal static class ObjectManagerAccess
    {
        internal static IMetaObject GetObjectToRead(int nProjectHandle, Guid objectGuid)
        {
            return PELTELOR.ElreVia.VisualObject.APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, objectGuid);
        }

        internal static IMetaObjectStub GetMetaObjectStub(int nProjectHandle, Guid objectGuid)
        {
            return PELTELOR.ElreVia.VisualObject.APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid);
        }
    }
}
