// Stand-in for the host platform: the states of the EtherCAT state machine, with the values the slaves use.
namespace _3S.ElreVia.DeviceEditorEthercat
{
    public enum EtcOpModes
    {
        INIT = 1,
        PREOP = 2,
        BOOTSTRAP = 3,
        SAFE_OP = 4,
        OP = 8
    }
}
