/*
 * Builds log entries stamped with the local time and its Logger's current session level, and
 * queues them in the logger's Logs buffer.
 */
using System;
using System.Collections.Generic;
using NetExtensions;

namespace MasterLogging
{
    public class Log : ILog
    {
        internal Log(Logger logger)
        {
            Contracts.RequireArgNotNull(logger, nameof(logger));
            this.logger = logger;
        }

        public void Add(string tag, params LogProperty[] properties) => Add(tag, (IEnumerable<LogProperty>)properties);

        public void Add(string tag, IEnumerable<LogProperty>? properties) => logger.Logs.AddEntry(this.CreateLogEntry(tag, properties));

        /// <summary>
        /// The level is read when the entry is created, so an entry added inside two open sessions
        /// gets level 2.
        /// </summary>
        internal LogEntry CreateLogEntry(string tag, IEnumerable<LogProperty>? properties) =>
            new LogEntry(DateTime.Now, logger.Sessions.CurrentLevel, tag, properties);

        /// <summary>
        /// Used by Sessions; the level is read before Begin raises it and after End lowers it, so
        /// both entries of an outermost session get level 0.
        /// </summary>
        internal LogEntry CreateLogEntry(Session session, LogType type, string tag, IEnumerable<LogProperty>? properties)
        {
            Contracts.RequireArgNotNull(session, nameof(session));
            return new LogEntry(session, type, DateTime.Now, logger.Sessions.CurrentLevel, tag, properties);
        }

        private readonly Logger logger;
    }
}
