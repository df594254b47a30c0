/*
 * A DeviceCache for one module under a Profibus slave, read through its module connector.
 */
namespace Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto
{
    using _3S.ElreVia.DeviceObject;

    public class ModuleCache : DeviceCache
    {
        public ModuleCache(IDeviceObject profibusModuleDevObj, int connectorModuleType) : base(profibusModuleDevObj, connectorModuleType)
        {
        }
    }
}
