namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// A trace configuration dialog that hands out the packet as the user modified it. Written from its callers (the
    /// visual editor's trend recording editor stores it in the recording after OK).
    /// </summary>
    public interface IConfigurationDialog2
    {
        PELTELOR.ElreVia.TrendRecordingObjects.ITrendRecordingPacket ModifiedPacket { get; }
    }
}
