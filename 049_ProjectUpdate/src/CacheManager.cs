/*
 * Reads each given stub through the object manager, clones the result and keeps the clones in a
 * dictionary keyed by ObjectGuid. GetObject returns null for a Guid that is not cached. The cache
 * is filled once in the constructor and never refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using CommunityToolkit.Diagnostics;

namespace ProjectUpdate
{
    internal sealed class CacheManager : ICacheManager
    {
        private Dictionary<Guid, IMetaObject> objectsCache;
        public CacheManager(IEnumerable<IMetaObjectStub> stubs, IObjectManager objectMgr)
        {
            Guard.IsNotNull(stubs, nameof(stubs));
            Guard.IsNotNull(objectMgr, nameof(objectMgr));
            BuildObjectsCacheFromStubs(stubs, objectMgr);
        }

        public IReadOnlyCollection<IMetaObject> ObjectsCache => objectsCache.Values;
        public IMetaObject GetObject(Guid objectGuid)
        {
            // The TryGetValue result is ignored, because a miss leaves obj at its default of null,
            // which is what callers get back.
            objectsCache.TryGetValue(objectGuid, out var obj);
            return obj;
        }

        private void BuildObjectsCacheFromStubs(IEnumerable<IMetaObjectStub> stubs, IObjectManager objectMgr)
        {
            // Each object read is cast to ICloneable and Clone is called. A read object that does
            // not implement ICloneable fails with InvalidCastException.
            var objects = stubs.Select(stub => objectMgr.GetObjectToRead(stub.ProjectHandle, stub.ObjectGuid))
                               .Select(metaObj => (IMetaObject)((ICloneable)(metaObj)).Clone()).Cast<IMetaObject>();

            // Two stubs that resolve to the same ObjectGuid make ToDictionary throw
            // ArgumentException.
            objectsCache = objects.ToDictionary(obj => obj.ObjectGuid);
        }
    }
}
