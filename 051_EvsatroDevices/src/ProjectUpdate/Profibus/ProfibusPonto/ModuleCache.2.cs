/*
 * Caches a module device under a slave; it adds nothing to DeviceCache, whose constructor does all
 * the capturing.
 */
using CodeObject;

namespace Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto
{
    public class ModuleCache : DeviceCache
    {
        public ModuleCache(_3S.ElreVia.DeviceObject.IDeviceObject profibusModuleDevObj, int connectorModuleType) : base(profibusModuleDevObj, connectorModuleType)
        {
        }
    }
}
