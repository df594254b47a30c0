/*
 * Static entry point that exposes no-op proxies until Start builds a Logger, registers the given
 * listeners and starts it. After that, Logger, Log and Sessions point at the live instance.
 */
using System;
using System.Collections.Generic;
using MasterLogging.Proxies;
using NetExtensions;

namespace MasterLogging
{
    public static class MasterLogger
    {
        public static void Start(IEnumerable<ILogListener> listeners)
        {
            // IsStarted checks whether Logger holds a real Logger; nothing here resets the
            // properties, so a stopped logger still counts as started.
            if (IsStarted)
            {
                throw new InvalidOperationException($"'{nameof(MasterLogger)}' already was started.");
            }

            var instance = new Logger();
            Logger = instance;
            Log = instance.Log;
            Sessions = instance.Sessions;
            foreach (var listener in listeners)
            {
                instance.AddListener(listener);
            }
            instance.Start();
        }

        public static ILogger Logger { get; private set; } = new EmptyLogger();

        public static ILog Log { get; private set; } = new EmptyLog();

        public static ISessions Sessions { get; private set; } = new EmptySessions();

        public static bool IsStarted => Logger is Logger;
    }
}
