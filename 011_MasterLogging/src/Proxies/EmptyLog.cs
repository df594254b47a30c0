/*
 * No-op ILog that MasterLogger exposes before Start, so Log calls are ignored.
 */
using System.Collections.Generic;

namespace MasterLogging.Proxies
{
    internal class EmptyLog : ILog
    {
        public void Add(string tag, params LogProperty[] properties)
        {
        }

        public void Add(string tag, IEnumerable<LogProperty>? properties)
        {
        }
    }
}
