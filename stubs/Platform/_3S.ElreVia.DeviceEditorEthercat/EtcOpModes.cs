// Stand-in for the host platform: the EtherCAT state machine states.
namespace _3S.ElreVia.DeviceEditorEthercat
{
    public enum EtcOpModes
    {
    }
}
