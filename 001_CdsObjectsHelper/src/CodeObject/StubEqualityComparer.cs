using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace CodeObject
{
    /// <summary>Stubs are equal when they name the same object of the same project.</summary>
    public class StubEqualityComparer : IEqualityComparer<IMetaObjectStub>
    {
        public bool Equals(IMetaObjectStub x, IMetaObjectStub y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return x.ProjectHandle == y.ProjectHandle && x.ObjectGuid == y.ObjectGuid;
        }

        public int GetHashCode(IMetaObjectStub obj) => obj == null ? 0 : (obj.ProjectHandle, obj.ObjectGuid).GetHashCode();
    }
}
