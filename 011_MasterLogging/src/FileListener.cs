/*
 * Collects entries passed in by a logger and writes them in batches to an IFileWriter from a
 * background LogRunner that calls FlushEntries about once a second. AddEntries only appends to a
 * locked double buffer, and FlushEntries takes the filled list and hands any nonempty batch to the
 * writer. Init prepares the writer and starts the runner; Finish stops the runner, flushes what is
 * left, then finishes the writer.
 */
using NetExtensions;
using System;
using System.Collections.Generic;

namespace MasterLogging
{
    public sealed class FileListener : ILogListener
    {
        public FileListener(IFileWriter writer)
        {
            Contracts.RequireArgNotNull(writer, nameof(writer));

            this.writer = writer;
            this.logs = new Logs();
            this.runner = new LogRunner(1000, FlushEntries);
        }

        public void AddEntries(List<LogEntry> entries) => logs.AddEntries(entries);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Init()
        {
            writer.Init();
            this.runner.Start();
        }

        public void Finish()
        {
            // The runner starts out stopped, so Finish before Init does nothing, and neither does
            // a second Finish or a Dispose after Finish.
            if (this.runner.IsStopped)
            {
                return;
            }

            this.runner.Stop();
            this.FlushEntries();
            this.writer.Finish();
        }

        private void Dispose(bool explicitDisposing)
        {
            Finish();

            if (explicitDisposing)
            {
                this.runner.Dispose();
                this.writer.Dispose();
            }
        }

        private void FlushEntries()
        {
            var entries = this.logs.RetrievesEntries();
            if (entries.Count == 0)
            {
                return;
            }
            writer.Write(entries);
        }

        private readonly Logs logs;
        private readonly IFileWriter writer;
        private readonly LogRunner runner;
    }
}
