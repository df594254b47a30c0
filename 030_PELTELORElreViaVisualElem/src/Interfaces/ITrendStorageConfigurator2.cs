namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// The storage settings page of a trend recording. Members written from their callers (the visual editor's trend
    /// recording editor starts it from the recording's current settings).
    /// </summary>
    public interface ITrendStorageConfigurator2
    {
        void Initialize(PELTELOR.ElreVia.TrendRecordingObjects.ITrendRecordingObject2 trendRecording);
    }
}
