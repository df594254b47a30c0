namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// A trace packet that makes a packet of the default settings. Members written from their callers (the visual
    /// editor gives a new trend recording such a packet).
    /// </summary>
    public interface ITraceMgrPacket3
    {
        PELTELOR.ElreVia.TrendRecordingObjects.ITrendRecordingPacket CreateDefaultInstance();
    }
}
