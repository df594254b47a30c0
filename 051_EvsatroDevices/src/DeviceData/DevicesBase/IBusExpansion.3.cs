/*
 * Exposes connection type and cable text; SetRackNumber takes no argument, so implementers work
 * out the rack number themselves.
 */
namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public interface IBusExpansion
    {
        int ConnectionType { get; }
        string CableDescription { get; }
        string CableType { get; }

        int GetRackNumber();
        void SetConnectionType(ModuleDataBase module, int valueConnectioType);
        void SetRackNumber();
    }
}
