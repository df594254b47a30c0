namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// A trace configuration dialog that also shows the configuration of the one who consumes the packet (a trend
    /// recording's storage). Written from its callers (the visual editor's trend recording editor).
    /// </summary>
    public interface ITraceConfigEditor
    {
        /// <summary>Sets the dialog up for the packet, with the consumer's own settings page.</summary>
        void Initialize(int nProjectHandle, System.Guid gdApplication, System.Guid gdObject, PELTELOR.ElreVia.TrendRecordingObjects.ITrendRecordingPacket packet, ETraceMgrPacketConsumer consumer, ITrendStorageConfigurator2 trendStorage, bool bShowStorage);
    }
}
