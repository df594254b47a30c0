/*
 * Writes entries as indented lines and holds back the entries of each outermost session until it
 * ends, so the session's begin line can show its duration and end properties. Write splits each
 * batch into runs. Level-0 entries that are not begin entries are written at once, after the held
 * entries are flushed. Begin entries and deeper entries go to indentedEntries.
 * WriteIndentedEntries drops entries of canceled sessions and writes the rest. Write and Finish
 * use one lock around the held list.
 */
using NetExtensions;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MasterLogging
{
    public sealed class IndentedTextWritter : IFileWriter
    {
        public IndentedTextWritter(string filePath)
        {
            Contracts.RequireArgNotNull(filePath, nameof(filePath));
            this.filePath = filePath;
            formatter = new LogEntryFormatter();
        }

        public void Init()
        {
            // A file from an earlier run is deleted; the first append creates it again.
            if (!File.Exists(filePath))
            {
                return;
            }
            File.Delete(filePath);
        }

        public void Finish()
        {
            // Flushes the held list under the same lock that Write uses.
            lock (sync)
            {
                WriteIndentedEntries();
            }
        }

        public void Write(IList<LogEntry> entries)
        {
            if (entries is null || entries.Count == 0)
            {
                return;
            }

            lock (sync)
            {
                var start = 0;
                var end = entries.Count - 1;

                // Each pass moves forward because every entry is taken by one of the two methods.
                // Example: begin a (level 0), x (level 1), end a (level 0), y (level 0). The first
                // pass writes nothing and holds begin a and x. The second takes end a and y,
                // flushes begin a and x, then writes y; end a is skipped by FormatSlice.
                while (start < entries.Count)
                {
                    start = this.WriteLevelZero(entries, start, end);
                    start = this.AddIndentedEntries(entries, start, end);
                }
            }
        }

        /// <summary>
        /// Returns the index of the first entry it didn't take; held entries are written before the
        /// run so lines keep logging order.
        /// </summary>
        private int WriteLevelZero(IList<LogEntry> entries, int start, int end)
        {
            var currentIndex = start;

            while (currentIndex <= end &&
                   currentIndex < entries.Count)
            {
                var entry = entries[currentIndex];
                if (entry.Level > 0 ||
                    entry.Type == LogType.BeginSession)
                {
                    break;
                }
                currentIndex++;
            }
            var count = currentIndex - start;
            if (count == 0)
            {
                return currentIndex;
            }

            this.WriteIndentedEntries();
            this.WriteSlice(entries, start, count);
            return currentIndex;
        }

        /// <summary>
        /// The held list persists across Write calls until a level-0 run or Finish flushes it.
        /// </summary>
        private int AddIndentedEntries(IList<LogEntry> entries, int start, int end)
        {
            var currentIndex = start;

            while (currentIndex <= end &&
                   currentIndex < entries.Count)
            {
                var entry = entries[currentIndex];
                if (entry.Level == 0 &&
                    entry.Type != LogType.BeginSession)
                {
                    break;
                }
                this.indentedEntries.Add(entry);
                currentIndex++;
            }
            return currentIndex;
        }

        private void WriteSlice(IList<LogEntry> entries, int start, int count)
        {
            File.AppendAllLines(this.filePath, this.FormatSlice(entries, start, count));
        }

        /// <summary>
        /// Lazily formats up to count entries from start, bounded by the list size; a negative
        /// start or count, or a start past the end, yields nothing.
        /// </summary>
        private IEnumerable<string> FormatSlice(IList<LogEntry> entries, int start, int count)
        {
            if (start < 0 || count < 0 || start >= entries.Count)
            {
                yield break;
            }

            var currentIndex = start;
            var endIndex = 0;
            while (currentIndex < entries.Count && endIndex < count)
            {
                var entry = entries[currentIndex];
                switch (entry.Type)
                {
                    case LogType.BeginSession: // One line session (begin + end) only
                        // The end entry's properties follow the begin entry's own and duration_ms;
                        // End stopped the stopwatch, so the duration is the session's length.
                        var endEntry = entry.Session.EndEntry;
                        var duration = entry.Session.Stopwatch.ElapsedMilliseconds;
                        var properties = entry.Properties.Append((LogProperty)("duration_ms", duration)).Concat(endEntry.Properties);
                        yield return formatter.FormatEntry(entry.Level, entry.TimeStamp, entry.Tag, properties);
                        break;
                    case LogType.EndSession:
                        // Already appended with BeginSession
                        break;
                    default:
                        yield return formatter.FormatEntry(entry.Level, entry.TimeStamp, entry.Tag, entry.Properties);
                        break;
                }
                currentIndex++;
                endIndex++;
            }
        }

        private void WriteIndentedEntries()
        {
            if (this.indentedEntries.Count == 0)
            {
                return;
            }

            // Each round writes the run up to the next entry whose session is canceled, then skips
            // that single entry. A canceled session's begin and end entries are dropped, while
            // other entries logged inside it are still written.
            var currentCanceledIndex = 0;

            while (currentCanceledIndex < this.indentedEntries.Count)
            {
                var start = currentCanceledIndex;
                Session? canceled = null;
                while (currentCanceledIndex < this.indentedEntries.Count)
                {
                    var entry = this.indentedEntries[currentCanceledIndex];
                    var session = entry.Session;
                    if (session?.IsCanceled == true)
                    {
                        canceled = session;
                        break;
                    }
                    currentCanceledIndex++;
                }
                var count = currentCanceledIndex - start;
                this.WriteSlice(this.indentedEntries, start, count);

                while (currentCanceledIndex < this.indentedEntries.Count)
                {
                    if (this.indentedEntries[currentCanceledIndex].Session == canceled)
                    {
                        currentCanceledIndex++;
                        break;
                    }
                    currentCanceledIndex++;
                }
            }

            this.indentedEntries.Clear();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Entries held between Write calls; read and changed only under sync.
        /// </summary>
        private readonly List<LogEntry> indentedEntries = new List<LogEntry>();
        private readonly string filePath;
        private readonly IEntryFormatter formatter;
        private readonly object sync = new object();
    }
}
