/*
 * State shared by a session's begin and end entries: the stopwatch timing it, both entries once
 * recorded, and a cancel flag.
 */
using NetExtensions;
using System.Diagnostics;

namespace MasterLogging
{
    public class Session
    {
        public Session(Stopwatch stopwatch)
        {
            Contracts.RequireArgNotNull(stopwatch, nameof(stopwatch));
            this.Stopwatch = stopwatch;
        }

        public bool IsCanceled { get; private set; }

        public LogEntry? BeginEntry { get; private set; }

        public LogEntry? EndEntry { get; private set; }

        public Stopwatch Stopwatch { get; }

        /// <summary>
        /// Sessions.Cancel sets this after the end entry is queued; writers read the flag only when
        /// they write, so they still see it.
        /// </summary>
        public void Cancel() => this.IsCanceled = true;

        public void UpdateBeginEntry(LogEntry beginEntry)
        {
            Contracts.RequireArgNotNull(beginEntry, nameof(beginEntry));
            this.BeginEntry = beginEntry;
        }

        public void UpdateEndEntry(LogEntry endEntry)
        {
            Contracts.RequireArgNotNull(endEntry, nameof(endEntry));
            this.EndEntry = endEntry;
        }
    }
}
