// Stand-in for the host platform.
namespace PELTELOR.ElreVia.Core.Online
{
    public interface IOnlineManager
    {
    }
}
