/*
 * Serial handshake modes numbered consecutively from 2 to 6.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum HandshakeEnum
    {
        Rts = 2,
        RtsOff = 3,
        RtsOn = 4,
        RtsCts = 5,
        ManualRts = 6,
    }
}
