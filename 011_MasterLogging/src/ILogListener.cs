/*
 * Receives batches of entries from Logger between Init and Finish.
 */
using System;
using System.Collections.Generic;

namespace MasterLogging
{
    public interface ILogListener: IDisposable
    {
        void AddEntries(List<LogEntry> entries);

        void Init();

        void Finish();
    }
}
