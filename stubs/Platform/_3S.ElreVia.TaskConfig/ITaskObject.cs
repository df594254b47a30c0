// Stand-in for the host platform: a task of the task configuration.
using System.Collections.Generic;

namespace _3S.ElreVia.TaskConfig
{
    public interface ITaskObject : _3S.ElreVia.Core.Objects.IObject
    {
        KindOfTask KindOf { get; set; }

        string Priority { get; set; }

        string Interval { get; set; }

        string IntervalUnit { get; set; }

        IList<ITaskPou> POUs { get; }

        ITaskPou CreatePOU(string name);
    }
}
