// Stand-in for the host platform: a task object: how it is triggered and the programs it calls.
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.TaskConfig
{
    public class TaskObject : ITaskObject
    {
        public IMetaObject MetaObject { get; set; }

        public KindOfTask KindOf { get; set; }

        public string Priority { get; set; }

        public string Interval { get; set; }

        public string IntervalUnit { get; set; }

        public IList<ITaskPou> POUs { get; } = new List<ITaskPou>();

        public ITaskPou CreatePOU(string name) => new TaskPou { Name = name };

        private class TaskPou : ITaskPou
        {
            public string Name { get; set; }
        }
    }
}
