/*
 * Writes each entry as one unindented line, appending each batch to the file under a lock. An end
 * entry carries its begin entry's properties, start time and session duration, under the tag with
 * _end appended. Begin entries print as ordinary lines.
 */
using NetExtensions;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MasterLogging
{
    public sealed class PlainTextWriter : IFileWriter
    {
        public PlainTextWriter(string filePath)
            : this(filePath, new LogEntryFormatter())
        {
        }

        /// <summary>
        /// This overload lets another IEntryFormatter be supplied.
        /// </summary>
        internal PlainTextWriter(string filePath, IEntryFormatter formatter)
        {
            Contracts.RequireArgNotNull(filePath, nameof(filePath));
            Contracts.RequireArgNotNull(formatter, nameof(formatter));

            this.filePath = filePath;
            this.formatter = formatter;
        }

        public void Dispose()
        {
        }

        public void Init()
        {
            // An existing file is deleted so each run starts empty; AppendAllLines creates it on
            // the first write.
            if (!File.Exists(filePath))
            {
                return;
            }
            File.Delete(filePath);
        }

        public void Finish()
        {
        }

        public void Write(IList<LogEntry> entries)
        {
            if (entries is null || entries.Count == 0)
            {
                return;
            }

            lock (sync)
            {
                File.AppendAllLines(filePath, entries.Select(this.FormatEntry));
            }
        }

        private string FormatEntry(LogEntry entry)
        {
            if (entry.Type == LogType.EndSession)
            {
                // Example: Begin("load", ("file", "a")) and End(("rows", 10)) after 250 ms give a
                // load_end line with file, start_at, duration_ms 250 and rows, in that order.
                var beginEntry = entry.Session.BeginEntry;
                var startAt = beginEntry.TimeStamp;
                var duration = beginEntry.Session.Stopwatch.ElapsedMilliseconds;
                var properties = beginEntry.Properties
                    .Append(("start_at", startAt))
                    .Append(("duration_ms", duration))
                    .Concat(entry.Properties);
                // Level 0 is passed for every entry, so nesting is not shown in this output.
                return this.formatter.FormatEntry(0, entry.TimeStamp, entry.Tag + "_end", properties);
            }
            else
            {
                return this.formatter.FormatEntry(0, entry.TimeStamp, entry.Tag, entry.Properties);
            }
        }

        private readonly object sync = new object();
        private readonly string filePath;
        private readonly IEntryFormatter formatter;
    }
}
