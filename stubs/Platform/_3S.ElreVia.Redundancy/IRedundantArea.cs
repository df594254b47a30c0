// Stand-in for the host platform: a memory area the redundancy keeps in step between the two
// controllers.
namespace _3S.ElreVia.Redundancy
{
    public interface IRedundantArea
    {
        long Id { get; }

        /// <summary>The first address of the area, as %MB10.</summary>
        string Start { get; }

        /// <summary>The size of the area in bytes.</summary>
        long Size { get; }
    }
}
