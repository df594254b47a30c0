// Stand-in for the host platform: the connector's interface name as the user sees it (the project
// checks name the interface in their messages).
namespace _3S.ElreVia.DeviceObject
{
    public partial class Connector
    {
        public string VisibleInterfaceName { get; set; }
    }
}
