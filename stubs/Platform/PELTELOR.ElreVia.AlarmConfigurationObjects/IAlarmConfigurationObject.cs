// Stand-in for the host platform: the alarm configuration of an application (the object its alarm
// groups, classes, storages and their text lists stand below).
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.AlarmConfigurationObjects
{
    public interface IAlarmConfigurationObject : IObject
    {
    }
}
