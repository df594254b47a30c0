// Stand-in for the host platform: a task of the task configuration: its kind, priority, interval, watchdog and the POUs it calls. Its name is the object's name.
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.TaskConfig
{
    [TypeGuid("{98a2708a-9b18-4f31-82ed-a1465b24fa2d}")]
    public class TaskObject : ITaskObject
    {
        public IMetaObject MetaObject { get; set; }

        public KindOfTask KindOf { get; set; }

        public string Priority { get; set; }

        public string Interval { get; set; }

        public string IntervalUnit { get; set; }

        public IList<IPouObject> POUs { get; } = new List<IPouObject>();

        public IPouObject CreatePOU(string name) => new TaskPou { Name = name };

        /// <summary>The name the task stands under in the object manager.</summary>
        public string Name => MetaObject?.Name;

        public ITaskWatchdog Watchdog { get; } = new TaskWatchdog();

        public string ExternalEvent { get; set; }

        private class TaskWatchdog : ITaskWatchdog
        {
            public bool Enabled { get; set; }

            public string Time { get; set; }

            public string TimeUnit { get; set; }

            public string Sensitivity { get; set; }
        }

        private class TaskPou : IPouObject
        {
            public string Name { get; set; }

            public string Comment { get; set; }
        }
    }
}
