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

        IObject Create();

        /// <summary>Creates an object from batch arguments (for devices: type, id, version, module id).</summary>
        IObject Create(string[] stBatchArguments);

        /// <summary>Told once the created object has been added to the project.</summary>
        void ObjectCreated(int nProjectHandle, Guid guidObject);
    }
}
