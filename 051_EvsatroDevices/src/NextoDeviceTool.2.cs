/*
 * Adds a Nexto module to the rack configuration of a named Nexto PLC from three text inputs: the
 * PLC name, a combined rack and slot number, and the module type name. CreateAndAddNextoModule
 * runs the other methods in sequence, and each lookup or check throws NextoDeviceToolException on
 * failure. All of these steps finish before any device is created, so invalid input leaves the
 * project unchanged. The rack found during the slot check is carried forward by its unique id,
 * which is later used to fetch the rack from the new module's configuration.
 */
namespace Evsatro.Devices
{
    using CdsObjectsHelper.Editors;
    using CodeBase;
    using CodeBase.Extensions;
    using CodeBase.Helper;
    using CodeObject;
    using CodeObject.Providers;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.ShapeControllers.DevicesBase;


    public static class NextoDeviceTool
    {
        /// <summary>
        /// Built from the stub name comparison, so module type names are matched the same way
        /// device names are.
        /// </summary>
        public static readonly StringComparer DeviceNameCmp = StringHelper.ToComparer(CodeObject.MetaObjectStubExtension.DefaultNameComparison);

        public static void CreateAndAddNextoModule(string nextoPlcDeviceName, string cytatroSlotValue, string nextoModuleName)
        {
            var plcStub = GetNextoPlcStubByName(nextoPlcDeviceName);
            (int nxRackNumber, int nxRackSlot) = ParseCytatroSlot(cytatroSlotValue);
            var moduleBase = GetNextoModuleByName(nextoModuleName);
            var newModuleDescription = GetNextoModuleIdentification(moduleBase.DeviceId);
            // Number of consecutive rack slots the module occupies; this count is both checked for
            // emptiness and reserved when the module is placed.
            int moduleSlots = (int)moduleBase.Slots;

            // Validation comes before creation, because once CreateNextoModuleFrom runs a device
            // exists in the project.
            var rackGuid = CheckRackSlotsEmpty(plcStub, nxRackNumber, nxRackSlot, moduleSlots);
            var moduleData = CreateNextoModuleFrom(plcStub, newModuleDescription);
            var rackData = GetRackData(moduleData.Configuration, rackGuid);
            rackData.AddDevice(moduleData, nxRackSlot, moduleSlots);
            
            // After placement, the module is enabled and its EtherCAT address is updated through
            // the editor, and the edit is saved.
            AP.EditorHelper.TryModifyAndSaveDevice(moduleData.GetObjectRef(), (editor) =>
            {
                AP.DeviceHelper.SetDisable(editor, false);
                moduleData.UpdateEthercatAddress(editor);
            });
        }

        public static IMetaObjectStub GetNextoPlcStubByName(string nextoPlcDeviceName)
        {
            // Only Nexto PLCs are searched, and the first one with a matching name is taken, so
            // duplicate names resolve to the earliest PLC returned.
            var plcStub = NextoDeviceHelper.GetAllNextoPlcsDevices().Where(s => s.HasName(nextoPlcDeviceName)).FirstOrDefault();
            if (plcStub == null)
            {
                throw new NextoDeviceToolException($"Not found a Nexto PLC device with name '{nextoPlcDeviceName}'.");
            }

            return plcStub;
        }

        public static (int NxRackNumber, int NxRackSlot) ParseCytatroSlot(string cytatroSlotValue)
        {
            // Rejects anything int.TryParse refuses, including values beyond int range, and also
            // rejects negative numbers; zero is allowed.
            if (!int.TryParse(cytatroSlotValue, out int value) || value < 0)
            {
                throw new NextoDeviceToolException($"The CYTATRO slot value '{cytatroSlotValue}' must be an integer and greater than or equal to zero.");
            }

            // The digits from the hundreds upward give the rack and the last two digits give the
            // slot: 203 gives rack 2, slot 3; 57 gives rack 0, slot 57; 1200 gives rack 12, slot
            // 0.
            int rackNumber = value / 100;
            int rackSlot = value % 100;
            return (rackNumber, rackSlot);
        }

        public static ModuleBase GetNextoModuleByName(string nextoModuleName)
        {
            // CPU types are excluded by GetNextoModules, so a CPU name fails here as not existing.
            var moduleBase = GetNextoModules().Where(d => DeviceNameCmp.Equals(d.Name, nextoModuleName)).FirstOrDefault();
            if (moduleBase == null)
            {
                throw new NextoDeviceToolException($"The Nexto module '{nextoModuleName}' does not exist.");
            }

            return moduleBase;
        }

        public static IEnumerable<ModuleBase> GetNextoModules()
        {
            return DeviceBuilder.DeviceList.OfType<ModuleBase>().Where(m => !(m is ICpuBase));
        }

        public static IDeviceIdentification GetNextoModuleIdentification(string deviceId)
        {
            // Among all descriptions accepted by IsNextoModule for this id, the newest one is
            // chosen for the new module.
            var newestDescription = CodeBase.DeviceHelper.GetNewestDeviceDescription
                (
                    identification => NextoDeviceHelper.IsNextoModule(identification, deviceId)
                );

            var ident = newestDescription?.DeviceIdentification;
            if (ident == null)
            {
                throw new NextoDeviceToolException($"Not found a device description for Id '{deviceId}'.");
            }

            return ident;
        }

        public static Guid CheckRackSlotsEmpty(IMetaObjectStub referenceStub, int rackNumber, int rackSlot, int slots)
        {
            // The first rack with this number is used; the checks then run in order (existence,
            // containment, emptiness), each with its own exception message.
            var rack = Configuration.GetConfigurationFrom(referenceStub).GetRacks().Where(r => r.Number == rackNumber).FirstOrDefault();
            
            if (rack == null)
            {
                throw new NextoDeviceToolException($"Not found rack with number {rackNumber}.");
            }
            if (!rack.AreSlotsContained(rackSlot, slots))
            {
                throw new NextoDeviceToolException($"The slots are outside of the rack.");
            }
            if (!rack.AreSlotsEmpty(rackSlot, slots))
            {
                throw new NextoDeviceToolException($"The slots are not empty.");
            }

            return rack.UniqueId;
        }

        public static ModuleDataBase CreateNextoModuleFrom(IMetaObjectStub referenceStub, IDeviceIdentification deviceIdentification)
        {
            var cpuStub = NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub);
            // The module is created in the CPU's project directly under the CPU object, not under
            // the PLC stub that was passed in.
            var moduleStub = CoDeSysDeviceHelper.CreateAndAddDeviceToProject(cpuStub.ProjectHandle, cpuStub.ObjectGuid, deviceIdentification);
            
            // This is a direct cast, so a found object that is not a ModuleDataBase throws
            // InvalidCastException instead of returning null.
            return (ModuleDataBase)Configuration.FindDevice(moduleStub.MetaObject);
        }

        public static RackDataBase GetRackData(Configuration configuration, Guid rackUniqueId)
        {
            // Returns null for a null configuration or when the id belongs to a device that is not
            // a rack.
            return configuration?.GetDevice(rackUniqueId) as RackDataBase;
        }
    }


    /// Excepción lanzada por NextoDeviceTool.
    public class NextoDeviceToolException : Exception
    {
        public NextoDeviceToolException() { }
        public NextoDeviceToolException(string message) : base(message) { }
        public NextoDeviceToolException(string message, Exception innerException) : base(message, innerException) { }
    }
}
