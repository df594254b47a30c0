// Stand-in for the host platform: the connector's interface name as the user sees it (the project
// checks name the interface in their messages), and its parameters by their id written as text.
using System.Globalization;
using System.Linq;

namespace _3S.ElreVia.DeviceObject
{
    public partial class Connector
    {
        public string VisibleInterfaceName { get; set; }

        public IParameter this[string stId] => _parameters.FirstOrDefault(p => p.Id.ToString(CultureInfo.InvariantCulture) == stId);
    }
}
