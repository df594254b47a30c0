using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeObject;
using CodeBase.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.Wizard;
using Evsatro.DiagramEditor.Wizard;

namespace Evsatro.Devices
{
    /// <summary>
    /// Static helpers that add, remove and move a module in the first rack of the CPU
    /// configuration. Each one ends by saving the project and then every open editor.
    /// </summary>
    public static class FENRATRAToolsDevice
    {
        /// <summary>
        /// Add devices before edition
        /// </summary>
        /// <remarks>
        /// Obs: right now it's supported only one device
        /// </remarks>
        /// <param name="moduleRemote">the name of the device to be added</param>
        /// <param name="slot">the comnomaion_expansion_rack slot number </param>
        public static void AddDevice(string moduleRemote, int slot)
        {
            var thisProjet = AP.Engine.Projects.PrimaryProject;
            var nextoCpuId = CoDeSysDeviceHelper.GetCpuDevice(thisProjet.Handle).MetaObject.ObjectGuid;

            List<WizardModule> devicesToWiz = new List<WizardModule>();
            WizardModule wummRemote = null;

            // Device names are compared exactly and case-sensitively. If nothing matches,
            // devicesToWiz stays empty. If several repository entries share the name, each one
            // becomes a WizardModule at the same slot.
            foreach (var dev in ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance<IDeviceRepository>().GetAllDevices())
            {
                if (dev.DeviceInfo.Name == moduleRemote)
                {
                    wummRemote = new WizardModule(dev, slot);
                    devicesToWiz.Add(wummRemote);
                }
            }

            Configuration cfgData = Configuration.FindConfigurationForTarget(thisProjet.Handle, nextoCpuId);
            RackDataBase rackData = null;

            // In the Veltebex projects the racks are only be created if there is a module in the communication_rack, 
            // so the first rack of the NextoCpu configuration is used
            foreach (RackDataBase rack in cfgData.GetRacks())
            {
                rackData = rack;
                break;
            }

            foreach (var wum in devicesToWiz)
            {
                IDeviceDescription devdesc = wum.DeviceDescription;

                // The device is created under the CPU object. Its GUID is then used to find both
                // its rack data entry and its project object.
                Guid objModuleGUID = CoDeSysDeviceHelper.CreateAndAddDeviceToProject(thisProjet.Handle, nextoCpuId,
                                                       devdesc.DeviceIdentification, null, Guid.Empty, null, -1).MetaObject.ObjectGuid;

                ModuleDataBase mdata = Configuration.FindDevice(objModuleGUID, thisProjet.Handle) as ModuleDataBase;

                if (mdata != null)
                {
                    ModuleBase moduleShape = DeviceBuilder.FindDevice(mdata) as ModuleBase;

                    // The module's slot width comes from its shape and is passed to the rack along
                    // with the start slot.
                    int numberOfSlots = (int)moduleShape.Slots;

                    // Add the ModuleBase in the rack data base
                    rackData.AddDevice(mdata, wum.Slot, numberOfSlots);
                }                

                if (AP.ObjectMgr.ExistsObject(thisProjet.Handle, objModuleGUID))
                {
                    var resObj = AP.ObjectMgr.GetObjectToRead(thisProjet.Handle, objModuleGUID).Object as IDeviceObject;

                    if (resObj.Disable)
                    {
                        IDeviceObject deviceObj = AP.ObjectMgr.GetObjectToModify(thisProjet.Handle, objModuleGUID).Object as IDeviceObject;

                        deviceObj.Disable = false;

                        AP.ObjectMgr.SetObject(deviceObj.MetaObject, true, null);
                    }
                }

                // Addresses are recomputed once for each added module, after it has been placed in
                // the rack data.
                if (mdata != null)
                    mdata.UpdateEthercatAddressAndSave();
            }

            // The project is saved first, then every open editor is saved with true.
            thisProjet.Save();

            foreach (var editorForDevice in AP.Engine.EditorManager.GetEditors())
            {
                editorForDevice.Save(true);
            }
        }

        /// <summary>
        /// Delete a device and automatically update the current ETHERCAT address
        /// </summary>
        /// <param name="moduleRemote">the name of the device to be deleted</param>
        /// <param name="slot">the slot number of the device</param>
         public static void DeleteDevice(string moduleRemote, int slot)
        {
            var thisProjet = AP.Engine.Projects.PrimaryProject;
            var nextoCpuId = CoDeSysDeviceHelper.GetCpuDevice(thisProjet.Handle).MetaObject.ObjectGuid;

            List<WizardModule> devicesToWiz = new List<WizardModule>();
            WizardModule wummRemote = null;

            foreach (var dev in ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance<IDeviceRepository>().GetAllDevices())
            {
                if (dev.DeviceInfo.Name == moduleRemote)
                {
                    wummRemote = new WizardModule(dev, slot);
                    devicesToWiz.Add(wummRemote);
                }
            }

            Configuration cfgData = Configuration.FindConfigurationForTarget(thisProjet.Handle, nextoCpuId);
            RackDataBase rackData = null;

            // In the Veltebex projects the racks are only be created if there is a module in the communication_rack, 
            // so the first rack of the NextoCpu configuration is used
            foreach (RackDataBase rack in cfgData.GetRacks())
            {
                rackData = rack;
                break;
            }

            // The module to delete is found by its slot in the rack data, not by name.
            Guid deviceContainerGuid = rackData.FindDeviceSlot(slot);

            ModuleDataBase mdata = Configuration.FindDevice(deviceContainerGuid, thisProjet.Handle) as ModuleDataBase;

            if (mdata != null)
            {
                // The rack entry is removed before the project object, and the address update
                // below runs after both.
                rackData.RemoveDevice(mdata);
            }
            // Remove the device from the project (GUI Configuration)
            AP.ObjectMgr.RemoveObject(thisProjet.Handle, deviceContainerGuid);
            if (mdata != null)
                mdata.UpdateEthercatAddressAndSave();
            thisProjet.Save();

            foreach (var editorForDevice in AP.Engine.EditorManager.GetEditors())
            {
                editorForDevice.Save(true);
            }
        }


        /// <summary>
        /// Move a device and automatically update the current ETHERCAT address
        /// </summary>
        /// <param name="moduleRemote">the name of the device to be moved</param>
        /// <param name="slotOld">the current slot number of the device</param>
        /// <param name="slotNew">the new slot number of the device</param>
         public static void MoveDevice(string moduleRemote,  int slotOld, int slotNew)
        {
            var thisProjet = AP.Engine.Projects.PrimaryProject;
            var nextoCpuId = CoDeSysDeviceHelper.GetCpuDevice(thisProjet.Handle).MetaObject.ObjectGuid;

            List<WizardModule> devicesToWiz = new List<WizardModule>();
            WizardModule wummRemote = null;

            foreach (var dev in ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance<IDeviceRepository>().GetAllDevices())
            {
                if (dev.DeviceInfo.Name == moduleRemote)
                {
                    wummRemote = new WizardModule(dev, slotOld);
                    devicesToWiz.Add(wummRemote);
                }
            }

            Configuration cfgData = Configuration.FindConfigurationForTarget(thisProjet.Handle, nextoCpuId);
            RackDataBase rackData = null;

            // In the Veltebex projects the racks are only be created if there is a module in the communication_rack, 
            // so the first rack of the NextoCpu configuration is used
            foreach (RackDataBase rack in cfgData.GetRacks())
            {
                rackData = rack;
                break;
            }

            // wummRemote was built with slotOld, so the DeleteDevice call below targets the same
            // slot that is looked up here.
            Guid deviceContainerGuid = rackData.FindDeviceSlot(slotOld);

            ModuleDataBase mdata = Configuration.FindDevice(deviceContainerGuid, thisProjet.Handle) as ModuleDataBase;

            // A move is a DeleteDevice at slotOld followed by an AddDevice at slotNew. Both calls
            // save the project and the editors themselves, and the module at slotNew is a newly
            // created project object.
            if (mdata != null && wummRemote != null)
            {
                ModuleBase moduleShape = DeviceBuilder.FindDevice(mdata) as ModuleBase;

                int numberOfSlots = (int)moduleShape.Slots;

                // Remove the ModuleBase from the rack data base
                DeleteDevice(wummRemote.DeviceDescription.DeviceInfo.Name, wummRemote.Slot);
                AddDevice(wummRemote.DeviceDescription.DeviceInfo.Name, slotNew);
            }

            rackData.Save();

            if (AP.ObjectMgr.ExistsObject(thisProjet.Handle, deviceContainerGuid))
            {
                var resObj = AP.ObjectMgr.GetObjectToRead(thisProjet.Handle, deviceContainerGuid).Object as IDeviceObject;

                if (resObj.Disable)
                {
                    IDeviceObject deviceObj = AP.ObjectMgr.GetObjectToModify(thisProjet.Handle, deviceContainerGuid).Object as IDeviceObject;

                    deviceObj.Disable = false;

                    AP.ObjectMgr.SetObject(deviceObj.MetaObject, true, null);
                }
            }

            if (mdata != null)
                mdata.UpdateEthercatAddressAndSave();
            thisProjet.Save();

            foreach (var editorForDevice in AP.Engine.EditorManager.GetEditors())
            {
                editorForDevice.Save(true);
            }
        } 
    }
}
