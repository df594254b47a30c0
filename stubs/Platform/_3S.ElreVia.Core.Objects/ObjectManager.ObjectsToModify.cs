// Stand-in for the host platform: which objects of the object manager are taken for modification
// (from GetObjectToModify until SetObject stores them).
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        private readonly HashSet<(int, Guid)> _objectsToModify = new HashSet<(int, Guid)>();

        public bool IsObjectToModify(IMetaObject metaObject) => _objectsToModify.Contains((metaObject.ProjectHandle, metaObject.ObjectGuid));
    }
}
