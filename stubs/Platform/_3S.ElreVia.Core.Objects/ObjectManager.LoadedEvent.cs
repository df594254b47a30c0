// Stand-in for the host platform: the object manager tells that each object of a project it opens is
// loaded (048's UndeletableDevices listens); those it holds itself.
using System.Linq;

namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        public event ObjectEventHandler ObjectLoaded;

        /// <summary>Raises ObjectLoaded for each object of the project.</summary>
        public void ReportObjectsLoaded(int projectHandle)
        {
            foreach (System.Guid objectGuid in _objects.Keys.Where(k => k.Item1 == projectHandle).Select(k => k.Item2).ToArray())
                ObjectLoaded?.Invoke(this, new ObjectEventArgs(projectHandle, objectGuid, _objects[(projectHandle, objectGuid)].Index));
        }
    }
}
