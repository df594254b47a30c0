// Stand-in for the host platform: a trend recording of an application: the trace packet it records (its name and
// variables).
namespace PELTELOR.ElreVia.TrendRecordingObjects
{
    public interface ITrendRecordingObject2
    {
        ITrendRecordingPacket Packet { get; }
    }

    /// <summary>The trace packet a trend recording records: its name and its variables (the trace configuration's).</summary>
    public interface ITrendRecordingPacket
    {
        string PacketName { get; }

        System.Collections.IEnumerable Variables { get; }
    }
}
