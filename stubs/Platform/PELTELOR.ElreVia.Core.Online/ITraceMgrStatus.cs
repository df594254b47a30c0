// Stand-in for the host platform: the status of a trace packet on the device; no member of it is called yet.
namespace PELTELOR.ElreVia.Core.Online
{
    public interface ITraceMgrStatus
    {
    }
}
