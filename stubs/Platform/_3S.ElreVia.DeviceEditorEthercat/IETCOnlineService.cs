// Stand-in for the host platform: one EtherCAT online service request and its callbacks.
namespace _3S.ElreVia.DeviceEditorEthercat
{
    public interface IETCOnlineService
    {
    }
}
