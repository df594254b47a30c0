/*
 * Decides, from a Profibus slave's device identification, whether a given module identification
 * counts as its virtual module. The constructor stores the slave identity and then tests it
 * against the NX5210 and PO5065 devices under vendor id 33. For a match it sets a fixed
 * VirtualModuleName and keeps the module identification and its id only when that id is accepted
 * for the device. HasVirtualModule reports whether a module was kept. For any other slave, name,
 * id and module all stay null.
 */
using System;

using _3S.ElreVia.Core.Device;

using CodeObject;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public class RedundantProfibusSlave
    {
        private const int NextoVendorId = 33;

        public RedundantProfibusSlave(IDeviceIdentification profibusSlaveDevIdent, IModuleIdentification moduleIdentification)
        {
            ProfibusSlaveIdentification = profibusSlaveDevIdent;
            // Must follow the assignment above, since IsNX5210 and IsPO5065 read
            // ProfibusSlaveIdentification.
            GetVirtualModuleInformation(moduleIdentification);
        }// method: ctor

        public string VirtualModuleId { get; private set; }
        public string VirtualModuleName { get; private set; }

        private IDeviceIdentification ProfibusSlaveIdentification { get; }

        private IModuleIdentification ModuleIdentification { get; set; }

        public bool HasVirtualModule()
        {
            return ModuleIdentification != null;
        }// method: HasVirtualModule

        private bool IsNX5210()
        {
            return Devicer.IsDevice(ProfibusSlaveIdentification, NextoVendorId, ProfibusHelper.NX5210DeviceId);
        }// method: IsNX5210

        private bool IsPO5065()
        {
            return Devicer.IsDevice(ProfibusSlaveIdentification, NextoVendorId, @"0BB0 5065");
        }// method: IsPO5065

        private void GetVirtualModuleInformation(IModuleIdentification moduleIdentification)
        {
            // NX5210 is tested first; a slave matching neither device leaves every property unset.
            if (IsNX5210())
            {
                SetNX5210VirtualModuleInfo(moduleIdentification);
            }
            else if (IsPO5065())
            {
                SetPO5065VirtualModuleInfo(moduleIdentification);
            }
        }// method: GetVirtualModuleInformation

        private bool IsNX9900(string moduleId)
        {
            return moduleId == @"251";
        }// method: IsNX9900

        private void SetNX5210VirtualModuleInfo(IModuleIdentification moduleIdentification)
        {
            // The name is set even when the module is rejected, so VirtualModuleName can be
            // non-null while HasVirtualModule is false.
            VirtualModuleName = @"NX9900";

            // A null module yields a null id, which does not equal "251", so nothing is kept.
            if (IsNX9900(moduleIdentification?.ModuleId))
            {
                ModuleIdentification = moduleIdentification;
                VirtualModuleId = moduleIdentification.ModuleId;
            }
        }// method: SetNX5210VirtualModuleInfo

        private void SetPO5065VirtualModuleInfo(IModuleIdentification moduleIdentification)
        {
            VirtualModuleName = @"PO9100";

            // The accepted ids come from ProfibusHelper.PO5065PO9100ModuleIds; a null module
            // passes a null id to Contains.
            if (ProfibusHelper.PO5065PO9100ModuleIds.Contains(moduleIdentification?.ModuleId))
            {
                ModuleIdentification = moduleIdentification;
                VirtualModuleId = moduleIdentification.ModuleId;
            }
        }// method: SetPO5065VirtualModuleInfo
    }// class: RedundantProfibusSlave
}
