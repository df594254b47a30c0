// Stand-in for the host platform: what the device's trace manager is told of a traced variable; no
// member of it is called.
namespace PELTELOR.ElreVia.Core.Online
{
    public interface ITraceMgrInfo
    {
    }
}
