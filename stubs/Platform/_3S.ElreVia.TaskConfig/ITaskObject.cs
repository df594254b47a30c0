// Stand-in for the host platform: a task of the task configuration, with the POUs it calls.
using System.Collections.Generic;

namespace _3S.ElreVia.TaskConfig
{
    public interface ITaskObject : _3S.ElreVia.Core.Objects.IObject
    {
        string Name { get; }

        KindOfTask KindOf { get; set; }

        string Priority { get; set; }

        string Interval { get; set; }

        IWatchdog Watchdog { get; }

        IList<IPouObject> POUs { get; }

        IPouObject CreatePOU(string name);
    }

    public interface IPouObject
    {
        string Name { get; set; }
    }

    public interface IWatchdog
    {
        bool Enabled { get; set; }

        string Time { get; set; }
    }
}
