// Stand-in for the host platform: a task of the task configuration, with the POUs it calls.
using System.Collections.Generic;

namespace _3S.ElreVia.TaskConfig
{
    public interface ITaskObject : _3S.ElreVia.Core.Objects.IObject
    {
        KindOfTask KindOf { get; set; }

        string Priority { get; set; }

        string Interval { get; set; }

        string IntervalUnit { get; set; }

        IList<IPouObject> POUs { get; }

        IPouObject CreatePOU(string name);

        string Name { get; }

        ITaskWatchdog Watchdog { get; }

        /// <summary>The name of the event an external-event task runs on.</summary>
        string ExternalEvent { get; set; }
    }
}
