/*
 * Tracks nested sessions on a stack. Begin starts a stopwatch, queues a begin entry and raises the
 * level. End or Cancel pops the latest session, stops its stopwatch and queues an end entry under
 * the begin entry's tag.
 */
using NetExtensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MasterLogging
{
    public class Sessions : ISessions
    {
        internal Sessions(Logger logger)
        {
            Contracts.RequireArgNotNull(logger, nameof(logger));

            this.logger = logger;
            this.stack = new Stack<Session>();
        }

        public void Begin(string tag, params LogProperty[] properties)
        {
            var session = new Session(Stopwatch.StartNew());
            stack.Push(session);
            // The begin entry is created before the level rises, so it has its parent's level. For
            // example, an outermost begin gets level 0 and the entries inside it get level 1.
            var beginEntry = logger.Log.CreateLogEntry(session, LogType.BeginSession, tag, properties);
            session.UpdateBeginEntry(beginEntry);
            logger.Logs.AddEntry(beginEntry);
            this.CurrentLevel++;
        }

        public void End(params LogProperty[] properties)
        {
            // End with no open session is ignored.
            if (stack.Count == 0)
            {
                return;
            }
            this.EndSession(properties);
        }

        public void Cancel()
        {
            // Cancel with no open session is ignored.
            if (stack.Count == 0)
            {
                return;
            }
            EndSession(Array.Empty<LogProperty>()).Cancel();
        }

        private Session EndSession(LogProperty[] properties)
        {
            // The level drops before the end entry is created, so the end entry gets the same
            // level as its begin entry.
            this.CurrentLevel--;
            var session = stack.Pop();
            session.Stopwatch.Stop();
            var endEntry = logger.Log.CreateLogEntry(session, LogType.EndSession, session.BeginEntry.Tag, properties);
            session.UpdateEndEntry(endEntry);
            logger.Logs.AddEntry(endEntry);
            return session;
        }

        internal int CurrentLevel { get; private set; }

        private readonly Stack<Session> stack;
        private readonly Logger logger;
    }
}
