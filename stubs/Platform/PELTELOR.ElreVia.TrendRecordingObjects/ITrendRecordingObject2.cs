// Stand-in for the host platform: a trend recording of an application: the trace packet it records (its name and
// variables) and how it is stored on the device.
namespace PELTELOR.ElreVia.TrendRecordingObjects
{
    public interface ITrendRecordingObject2 : PELTELOR.ElreVia.Core.Objects.IObject
    {
        ITrendRecordingPacket Packet { get; set; }

        int MaxNumberOfVariables { get; set; }

        int StoreEveryNMilliseconds { get; set; }

        PELTELOR.ElreVia.RuntimeStorage.IStorageSizeLimit Limit { get; set; }
    }

    /// <summary>The trace packet a trend recording records: its name and its variables (the trace configuration's).</summary>
    public interface ITrendRecordingPacket
    {
        string PacketName { get; set; }

        System.Collections.IEnumerable Variables { get; }
    }
}
