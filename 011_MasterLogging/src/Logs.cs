/*
 * Double buffer of entries behind one lock: adders append to the current list, and
 * RetrievesEntries hands back the filled list and switches adding to the other one.
 */
using NetExtensions;
using System.Collections.Generic;

namespace MasterLogging
{
    internal class Logs
    {
        public Logs()
        {
            this.entries0 = new List<LogEntry>();
            this.entries1 = new List<LogEntry>();
            this.entries = this.entries0;
        }

        public void AddEntry(LogEntry entry)
        {
            Contracts.RequireArgNotNull(entry, nameof(entry));

            lock (this.sync)
            {
                this.entries.Add(entry);
            }
        }

        public void AddEntries(IEnumerable<LogEntry> entries)
        {
            Contracts.RequireArgNotNull(entries, nameof(entries));

            lock (this.sync)
            {
                this.entries.AddRange(entries);
            }
        }

        public List<LogEntry> RetrievesEntries()
        {
            lock (this.sync)
            {
                var result = this.entries;
                // Example: the first call returns entries0 and switches to entries1; the next
                // returns entries1 and clears entries0. A returned list stays intact only until
                // the following call.
                this.entries = (this.entries == this.entries0) ? this.entries1 : this.entries0;
                this.entries.Clear();
                return result;
            }
        }

        private readonly List<LogEntry> entries0;
        private readonly List<LogEntry> entries1;
        private readonly object sync = new object();
        private List<LogEntry> entries;
    }
}
