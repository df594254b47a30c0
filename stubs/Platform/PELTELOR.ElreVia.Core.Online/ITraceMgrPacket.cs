// Stand-in for the host platform: a trace packet (its variables and recording settings) and the device's
// trace manager that reads a packet's configuration from the device.
namespace PELTELOR.ElreVia.Core.Online
{
    public interface ITraceMgrVariable
    {
        string stVariableName { get; }
        int nGraphColor { get; }
        int nGraphType { get; }
        float fMaxWarningArea { get; }
        bool bActivateMaxWarning { get; }
        int nMaxColor { get; }
        float fMinWarningArea { get; }
        bool bActivateMinWarning { get; }
        int nMinColor { get; }
    }

    public interface ITraceMgrPacket
    {
        ITraceMgrVariable[] Variables { get; }
        uint pfPacketFlags { get; }
        string stCondition { get; }
        string stTaskName { get; }
        uint uiBufferEntries { get; }
        uint uiEveryNCycles { get; }
    }

    public interface IDeviceTraceManager5
    {
        ITraceMgrPacket ReadPacketConfig(string stPacketName);
    }
}
