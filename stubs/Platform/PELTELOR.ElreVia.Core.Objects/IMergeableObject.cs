// Stand-in for the host platform: an object that hands the host the merger for an object brought in over it.
namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IMergeableObject
    {
        IObjectMerger CreateMerger(IObject obj);
    }
}
