namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A visualization name the collector could not resolve: the message and its position (-1 where none).
    /// Written from its caller (VisualizationCollector).
    /// </summary>
    public class VisualizationReferenceError
    {
        public VisualizationReferenceError(string stMessage, long nPosition)
        {
            Message = stMessage;
            Position = nPosition;
        }

        public string Message { get; }

        public long Position { get; }
    }
}
