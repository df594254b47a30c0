/*
 * Log and Sessions append entries to a shared Logs buffer, and a LogRunner passes them to every
 * listener about once a second. Start records log_starting, initialises the listeners and starts
 * the runner. Stop records log_stopping, waits for the runner, flushes the rest and finishes each
 * listener. Dispose stops the logger, then disposes the runner and the listeners.
 */
using NetExtensions;
using System;
using System.Collections.Generic;

namespace MasterLogging
{
    public sealed class Logger : ILogger
    {
        public Logger()
        {
            this.Logs = new Logs();
            this.Log = new Log(this);
            this.Sessions = new Sessions(this);
            listeners = new List<ILogListener>();
            runner = new LogRunner(1000, FlushEntries);
        }

        public Sessions Sessions { get; }

        internal Log Log { get; }

        internal Logs Logs { get; }

        public void AddListener(ILogListener listener)
        {
            Contracts.RequireArgNotNull(listener, nameof(listener));
            listeners.Add(listener);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Start()
        {
            // Logged before the listeners are initialised; it waits in the buffer until the first
            // flush.
            this.Log.Add("log_starting");

            foreach (var listener in this.listeners)
            {
                listener.Init();
            }

            this.runner.Start();
        }

        public void Stop()
        {
            // A logger that was never started or is already stopped is left alone, so a Dispose
            // after Stop adds no second log_stopping entry.
            if (this.runner.IsStopped)
            {
                return;
            }

            this.Log.Add("log_stopping");

            this.runner.Stop();
            // The runner may stop before its first pass; what it left is handed on here.
            this.FlushEntries();

            foreach (var listener in this.listeners)
            {
                listener.Finish();
            }
        }

        private void Dispose(bool explicitDisposing)
        {
            Stop();

            if (explicitDisposing)
            {
                this.runner.Dispose();

                foreach (var listener in this.listeners)
                {
                    listener.Dispose();
                }
                this.listeners.Clear();
            }
        }

        private void FlushEntries()
        {
            var entries = this.Logs.RetrievesEntries();
            if (entries.Count == 0)
            {
                return;
            }
            // Every listener gets the same list, and the next retrieval clears it, so a listener
            // that keeps entries must copy them, as FileListener does with AddRange.
            foreach (var listener in listeners)
            {
                listener.AddEntries(entries);
            }
        }

        private readonly List<ILogListener> listeners;
        private readonly LogRunner runner;
    }
}
