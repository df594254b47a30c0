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
        INonRedundantArea[] NonRedundantAreas { get; }

        INonRedundantArea[] DefaultNonRedundantAreas { get; }
    }

    public interface INonRedundantArea
    {
        System.Guid ObjectGuid { get; }

        string Name { get; }
    }
}
