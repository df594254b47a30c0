namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Who consumes a trace packet, so that the trace configuration dialog shows the consumer's settings. Written from
    /// its callers (the visual editor's trend recording editor).
    /// </summary>
    public enum ETraceMgrPacketConsumer
    {
        /// <summary>A trend recording, stored on the device.</summary>
        TrendStorage
    }
}
