// Stand-in for the host platform: the redundancy configuration object's second version.
namespace _3S.ElreVia.Redundancy
{
    public interface IRedundancyObject2 : IRedundancyObject
    {
        /// <summary>Whether the subsequent flag is written only before a compile.</summary>
        bool WriteSubsequentFlagOnlyBeforeCompile { get; set; }
    }
}
