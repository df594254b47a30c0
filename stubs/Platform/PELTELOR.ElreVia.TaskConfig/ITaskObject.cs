// Stand-in for the host platform: a task of an application's task configuration (its name is its object's name),
// with the POUs it calls, in order, by name.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.TaskConfig
{
    public interface ITaskObject : IObject
    {
        IList<string> POUs { get; }
    }

    public class TaskObject : ITaskObject, ICloneable
    {
        public IMetaObject MetaObject { get; set; }

        public IList<string> POUs { get; private set; } = new List<string>();

        public object Clone()
        {
            TaskObject clone = (TaskObject)MemberwiseClone();
            clone.POUs = new List<string>(POUs);
            return clone;
        }
    }
}
