using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.Helpers
{
    /// <summary>
    /// Finds stubs of the object manager's objects by kind.
    /// </summary>
    public static class ObjectManagerExtensions
    {
        /// <summary>The devices of the project whose identification has the device type.</summary>
        public static IEnumerable<IMetaObjectStub> GetAllDevicesAsStub(this IObjectManager objectMgr, int projectHandle, int deviceType)
        {
            return objectMgr.GetAllObjects(projectHandle)
                .Select(guid => objectMgr.GetMetaObjectStub(projectHandle, guid))
                .Where(stub => typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType)
                    && (objectMgr.GetObjectToRead(projectHandle, stub.ObjectGuid).Object as IDeviceObject)?.DeviceIdentification?.Type == deviceType);
        }

        /// <summary>The stubs of those given objects that are of the type T.</summary>
        public static IEnumerable<IMetaObjectStub> GetAllObjectsAsStub<T>(this IObjectManager objectMgr, int projectHandle, IEnumerable<Guid> objectGuids)
        {
            return objectGuids
                .Select(guid => objectMgr.GetMetaObjectStub(projectHandle, guid))
                .Where(stub => typeof(T).IsAssignableFrom(stub.ObjectType));
        }
    }
}
