// Stand-in for the host platform: the redundancy configuration object of an application.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Redundancy
{
    public interface IRedundancyObject : IObject
    {
        /// <summary>The guids of the programs and global variable lists under redundancy.</summary>
        System.Guid[] GetLocalPrograms();

        System.Guid[] GetGlobalPrograms();

        System.Guid[] GetLocalGVLs();

        System.Guid[] GetGlobalGVLs();

        /// <summary>The objects set apart from redundancy, and those set apart by default.</summary>
        System.Collections.Generic.List<INonRedundantArea> NonRedundantAreas { get; }

        INonRedundantArea[] DefaultNonRedundantAreas { get; }

        /// <summary>The memory areas under redundancy by default, in the order registered.</summary>
        System.Collections.Generic.IList<IRedundantArea> DefaultRedundantAreas { get; set; }

        /// <summary>Adds a memory area to the default redundant areas.</summary>
        void RegisterDefaultRedundantArea(string start, long size);

        /// <summary>Whether the object is kept out of sight in the project tree.</summary>
        bool LocatedHidden { get; set; }

        /// <summary>Sets the object (a program or global variable list) apart from redundancy.</summary>
        void RegisterNonRedundantArea(System.Guid objectGuid);

        /// <summary>Puts the object set apart from redundancy back under redundancy.</summary>
        void UnregisterNonRedundantArea(System.Guid objectGuid);

        /// <summary>Sets the object of the name and kind apart from redundancy by default.</summary>
        void RegisterDefaultNonRedundantArea(string name, ObjectType type);

        /// <summary>Clears the objects set apart from redundancy by default.</summary>
        void UnregisterAllDefaultNonRedundantAreas();

        /// <summary>The guids of the programs and global variable lists registered under redundancy, in their order.</summary>
        System.Guid[] OrderedRegisteredAreas { get; }
    }

    public interface INonRedundantArea
    {
        System.Guid ObjectGuid { get; }

        string Name { get; }
    }
}
