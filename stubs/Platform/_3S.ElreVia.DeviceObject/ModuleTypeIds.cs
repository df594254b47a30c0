// Stand-in for the host platform: the module type numbers of the connectors the host knows.
namespace _3S.ElreVia.DeviceObject
{
    public static class ModuleTypeIds
    {
        /// <summary>The connector of an EtherCAT slave, as the EtherCAT plug-in reads it back (40065).</summary>
        public const int EthSlave = 40065;
    }
}
