// Stand-in for the host platform: an object factory told of the created object with the creation's arguments.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectFactory2 : IObjectFactory
    {
        void ObjectCreated(int nProjectHandle, Guid guidObject, string[] stBatchArguments);
    }
}
