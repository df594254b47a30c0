using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace CodeObject
{
    /// <summary>Objects are equal when they are the same object of the same project.</summary>
    public class MetaObjectEqualityComparer : IEqualityComparer<IMetaObject>
    {
        public bool Equals(IMetaObject x, IMetaObject y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return x.ProjectHandle == y.ProjectHandle && x.ObjectGuid == y.ObjectGuid;
        }

        public int GetHashCode(IMetaObject obj) => obj == null ? 0 : (obj.ProjectHandle, obj.ObjectGuid).GetHashCode();
    }
}
