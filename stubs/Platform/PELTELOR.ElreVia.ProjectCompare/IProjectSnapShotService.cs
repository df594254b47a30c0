// Stand-in for the host platform.
namespace PELTELOR.ElreVia.ProjectCompare
{
    public interface IProjectSnapShotService
    {
    }
}
