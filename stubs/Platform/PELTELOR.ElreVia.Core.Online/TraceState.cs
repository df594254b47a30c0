// Stand-in for the host platform: the states of a trace packet and of its trigger on the device.
namespace PELTELOR.ElreVia.Core.Online
{
    public enum PacketState
    {
    }

    public enum TriggerState
    {
    }
}
