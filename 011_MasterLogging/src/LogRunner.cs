/*
 * Runs an action repeatedly on a background thread, sleeping the given delay before each call
 * until a stop is requested. Stop sets IsStopping and blocks on an AutoResetEvent, which the loop
 * signals after its last pass. So when Stop returns, the action is no longer running.
 */
using NetExtensions;
using System;
using System.Threading;

namespace MasterLogging
{
    public sealed class LogRunner : IDisposable
    {
        public LogRunner(int delayMilliseconds, Action action)
        {
            Contracts.RequireArgNotNull(action, nameof(action));

            this.delayMilliseconds = delayMilliseconds;
            this.action = action;
            // Starts out stopped, so Stop before Start returns at once.
            this.IsStopped = true;
            this.IsStopping = false;
            this.stopEvent = new AutoResetEvent(false);
        }

        public bool IsRunning => !this.IsStopping && !this.IsStopped;

        public bool IsStopped { get; private set; }

        public bool IsStopping { get; private set; }

        public void Start()
        {
            this.IsStopped = false;

            var thread = new Thread(Run) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            if (this.IsStopped)
            {
                return;
            }
            this.IsStopping = true;
            // Blocks until the loop ends; a pass already in progress, sleep and action included,
            // finishes first.
            this.stopEvent.WaitOne();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool explicitDisposing)
        {
            if (explicitDisposing)
            {
                stopEvent.Dispose();
            }
        }

        private void Run()
        {
            // Each pass sleeps first, so the first action runs one delay after Start.
            while (!IsStopping)
            {
                Thread.Sleep(delayMilliseconds);
                action.Invoke();
            }
            // Flags are reset before the event is set, so Stop's caller sees IsStopped true once
            // WaitOne returns.
            this.IsStopping = false;
            this.IsStopped = true;
            this.stopEvent.Set();
        }

        private readonly Action action;
        private readonly AutoResetEvent stopEvent;
        private readonly int delayMilliseconds;
    }
}
