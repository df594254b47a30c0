// Stand-in for the host platform: the request to bring a slave into a state of the EtherCAT state machine.
namespace _3S.ElreVia.DeviceEditorEthercat
{
    public class ETCopModeCommand
    {
        public EtcOpModes opMode;
    }
}
