// Stand-in for the host platform: the kinds of EtherCAT online services.
namespace _3S.ElreVia.DeviceEditorEthercat
{
    public enum ETCOnlineServiceType
    {
    }
}
