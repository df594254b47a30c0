/*
 * Records a tagged entry with optional properties; Log implements both overloads.
 */
using System.Collections.Generic;

namespace MasterLogging
{
    public interface ILog
    {
        void Add(string tag, params LogProperty[] properties);

        void Add(string tag, IEnumerable<LogProperty>? properties);
    }
}
