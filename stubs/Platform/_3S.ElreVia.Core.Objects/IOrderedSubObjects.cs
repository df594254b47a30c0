// Stand-in for the host platform: an object that keeps its children in an order of its own.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IOrderedSubObjects
    {
        int GetChildIndex(Guid childGuid);
    }
}
