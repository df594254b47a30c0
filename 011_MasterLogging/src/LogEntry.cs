/*
 * Record of one logged event: time, nesting level, tag, type and its own list of properties. Begin
 * and end entries also keep their Session.
 */
using NetExtensions;
using System;
using System.Collections.Generic;

namespace MasterLogging
{
    public class LogEntry
    {
        public LogEntry(DateTime timeStamp, int level, string tag, IEnumerable<LogProperty>? properties = null)
        {
            Contracts.RequireArgNotNull(tag, nameof(tag));

            this.Type = LogType.Normal;
            this.TimeStamp = timeStamp;
            this.Level = level;
            this.Tag = tag;
            // Properties are copied into a new list, so later changes to the caller's sequence
            // don't reach the entry; null gives an empty list.
            this.properties = new List<LogProperty>(properties ?? Array.Empty<LogProperty>());
        }

        /// <summary>
        /// Session and Type are set after the chained constructor has set Type to Normal.
        /// </summary>
        public LogEntry(Session session, LogType type, DateTime timeStamp, int level, string tag, IEnumerable<LogProperty>? properties = null)
            : this(timeStamp, level, tag, properties)
        {

            Contracts.RequireArgNotNull(session, nameof(session));

            this.Session = session;
            this.Type = type;
        }

        /// <summary>
        /// Null for normal entries; writers use it to pair begin and end entries and to check for
        /// cancellation.
        /// </summary>
        public Session? Session { get; }

        public DateTime TimeStamp { get; }

        public int Level { get; }

        public LogType Type { get; }

        public string Tag { get; }

        /// <summary>
        /// Session entries get a marker, e.g. tag load on a begin entry gives "load (begin)".
        /// </summary>
        public override string ToString() => this.Tag + Types[this.Type];

        public IReadOnlyList<LogProperty> Properties => this.properties;

        private static readonly Dictionary<LogType, string> Types = new Dictionary<LogType, string>
        {
            [LogType.Normal] = string.Empty,
            [LogType.BeginSession] = " (begin)",
            [LogType.EndSession] = " (end)",
        };

        private readonly List<LogProperty> properties;
    }
}
