namespace MasterLogging
{
    /// <summary>
    /// LogEntry.Types needs a text for each value here.
    /// </summary>
    public enum LogType
    {
        Normal,
        BeginSession,
        EndSession,
    }
}
