/*
 * Extends DeviceCache for a Profibus slave with its vendor id, its position among its siblings and
 * a cache of each child module. The modules are the slave's child device objects, sorted by Index
 * with null stubs dropped, and each one is cached through connector type 36.
 */
using System.Collections.Generic;
using CodeBase.Extensions;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeObject;

namespace Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto
{
    public class SlaveDpCache : DeviceCache
    {
        public SlaveDpCache(IDeviceObject profibusSlaveDevObj, int connectorModuleType, string deviceVendorId) : base(profibusSlaveDevObj, connectorModuleType)
        {
            // Called before Index and VendorId are set; it needs only Stub, which the base
            // constructor has already filled.
            this.GetModuleCachers();
            this.Index = this.Stub.Index;
            this.VendorId = deviceVendorId;
        }
        public string VendorId { get; }
        public List<ModuleCache> ModuleCachers { get; private set; }
        /// <summary>
        /// The slave's position under its parent, used when the replacement is inserted.
        /// </summary>
        public int Index { get; }

        private void GetModuleCachers()
        {
            this.ModuleCachers = this.GetOrderedModuleStubs()
                                       .Where(moduleStub => moduleStub != null)
                                       .Select(moduleStub => new { moduleStub, moduleCacher = new ModuleCache(moduleStub.To<IDeviceObject>(), 36) })
                                       .Select(c => c.moduleCacher)
                                       .ToList();
        }

        private List<IMetaObjectStub> GetOrderedModuleStubs()
        {
            return this.Stub.ToStub().GetChildren<IDeviceObject>()
                            .OrderBy(s => s.Index)
                            .ToList();
        }
    }
}
