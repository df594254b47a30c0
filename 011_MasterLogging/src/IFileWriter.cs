/*
 * File output that FileListener prepares, feeds batches to and finishes.
 */
using System;
using System.Collections.Generic;

namespace MasterLogging
{
    public interface IFileWriter : IDisposable
    {
        void Init();

        void Finish();

        void Write(IList<LogEntry> entries);
    }
}
