// Stand-in for the host platform: the instance factory's look-up of a system instance by the full name of its interface (used by 022).
using System.Linq;

namespace _3S.ElreVia.Core.Components
{
    public partial class InstanceFactory
    {
        public bool IsSystemInstanceAvailable(string stInterfaceName)
        {
            return _systemInstances.Any(s => s.Key == stInterfaceName
                || s.Value.GetType().GetInterfaces().Any(i => i.FullName == stInterfaceName));
        }
    }
}
