// Stand-in for the host platform: a factory that adds objects of one type to the project tree.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectFactory
    {
        Guid Namespace { get; }

        Type ObjectType { get; }

        string Name { get; }

        string Description { get; }
    }
}
