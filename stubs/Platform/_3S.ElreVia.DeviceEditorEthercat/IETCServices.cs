// Stand-in for the host platform: the EtherCAT online services of a slave (mailbox services, replacing a device).
namespace _3S.ElreVia.DeviceEditorEthercat
{
    public interface IETCServices
    {
    }
}
