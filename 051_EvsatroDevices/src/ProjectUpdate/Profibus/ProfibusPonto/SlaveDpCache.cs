/*
 * Extends a Profibus slave's device cache with a ModuleCache per child module, the slave's sibling
 * index and the vendor ID passed in. Module caches are built in the constructor, after the base
 * has set Stub, so the children are read while the old slave still exists.
 */
namespace Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto
{
    using System.Collections.Generic;
    using System.Linq;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeObject;

    public class SlaveDpCache : DeviceCache
    {
        public SlaveDpCache(IDeviceObject profibusSlaveDevObj, int connectorModuleType, string deviceVendorId) : base(profibusSlaveDevObj, connectorModuleType)
        {
            this.GetModuleCachers();
            // The index is later passed on so the new slave takes the same position under its
            // parent.
            this.Index = this.Stub.Index;
            this.VendorId = deviceVendorId;
        }

        public string VendorId { get; }

        public List<ModuleCache> ModuleCachers { get; private set; }

        public int Index { get; }

        /// <summary>
        /// Null stubs are dropped; each remaining child becomes a ModuleCache read through the
        /// module connector type.
        /// </summary>
        private void GetModuleCachers()
        {
            //// The stubs shall be ordered based on their index to ensure that they are added in the correct order.
            this.ModuleCachers = this.GetOrderedModuleStubs()
                .Where(moduleStub => moduleStub != null)
                .Select(moduleStub => new 
                {
                    moduleStub, 
                    moduleCacher = new ModuleCache(moduleStub.To<IDeviceObject>(), NetworkFactory.ModuleConnectorModuleType) 
                })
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
