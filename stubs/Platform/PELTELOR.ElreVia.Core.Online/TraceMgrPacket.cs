// Stand-in for the host platform: a trace packet's configuration as the device's trace manager keeps it, and
// one traced variable of it.
namespace PELTELOR.ElreVia.Core.Online
{
    public class TraceMgrPacket : ITraceMgrPacket
    {
        public ITraceMgrVariable[] Variables { get; set; }
        public uint pfPacketFlags { get; set; }
        public string stCondition { get; set; }
        public string stTaskName { get; set; }
        public uint uiBufferEntries { get; set; }
        public uint uiEveryNCycles { get; set; }
    }

    public class TraceMgrVariable : ITraceMgrVariable
    {
        public string stVariableName { get; set; }
        public int nGraphColor { get; set; }
        public int nGraphType { get; set; }
        public float fMaxWarningArea { get; set; }
        public bool bActivateMaxWarning { get; set; }
        public int nMaxColor { get; set; }
        public float fMinWarningArea { get; set; }
        public bool bActivateMinWarning { get; set; }
        public int nMinColor { get; set; }
    }
}
