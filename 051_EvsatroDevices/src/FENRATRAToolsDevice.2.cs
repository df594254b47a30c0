/*
 * Adds, removes and moves modules in a rack of the primary project's CPU configuration, identified
 * by device-description name and slot number. Each method resolves the CPU device, finds the
 * configuration for it and uses the first rack that configuration returns. AddDevice creates a
 * project device under the CPU, places its module data in the rack and re-enables it; DeleteDevice
 * takes the module at a slot out of the rack and the project; MoveDevice is built on those two.
 * Each method ends by saving the project and every open editor.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.Wizard;

namespace Evsatro.Devices
{
    /// <summary>
    /// Groups all of the utilies of the BACSTools project. The methods located in this class will be called from the Page execute script.
    /// </summary>
    public static class FENRATRAToolsDevice
    {
        /// <summary>
        /// Every device description named exactly moduleRemote yields one module for the same slot,
        /// so two matching descriptions create two devices aimed at that slot. With no match
        /// nothing is created, but the project and editors are still saved.
        /// </summary>
        public static void AddDevice(string moduleRemote, int slot) {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            var CPUGuid = ((IObject)CoDeSysDeviceHelper.GetCpuDevice(project.Handle)).MetaObject.ObjectGuid;
            List<WizardModule> wizardModulesToAdd = new List<WizardModule>();
            WizardModule wizardModule = null;

            foreach (IDeviceDescription deviceDescription in ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance<IDeviceRepository>().GetAllDevices())
            {
                if (deviceDescription.DeviceInfo.Name == moduleRemote)
                {
                    wizardModule = new WizardModule(deviceDescription, slot);
                    wizardModulesToAdd.Add(wizardModule);
                }
            }

            var config = Configuration.FindConfigurationForTarget(project.Handle, CPUGuid);

            // Only the first rack from the configuration is used; the loop breaks after taking it.
            RackDataBase rackInstance = null;
            foreach (RackDataBase tmpRack in config.GetRacks())
            {
                rackInstance = tmpRack;
                break;
            }


            foreach (WizardModule wizModToAdd in wizardModulesToAdd)
            {
                var devDesc = wizModToAdd.DeviceDescription;
                // The device is created as a child of the CPU with an empty name argument, and its
                // new guid is used to find the matching module data.
                var devGuid = ((IObject)CoDeSysDeviceHelper.CreateAndAddDeviceToProject(project.Handle, CPUGuid, devDesc.DeviceIdentification, string.Empty)).MetaObject.ObjectGuid;


                ModuleDataBase thisModule = Configuration.FindDevice(devGuid, project.Handle) as ModuleDataBase;

                if (thisModule != null)
                {
                    // The module's slot count from its builder object goes to the rack together
                    // with the requested start slot.
                    int Slots = (int)(DeviceBuilder.FindDevice(thisModule) as ModuleBase).Slots;
                    rackInstance.AddDevice(thisModule, wizModToAdd.Slot, Slots);
                }

                // If the created device is disabled, the flag is cleared on a copy fetched for
                // modification and written back with SetObject; the read copy is only used for the
                // check.
                if (SystemInstances.ObjectMgr.ExistsObject(project.Handle, devGuid))
                {
                    if ((SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, devGuid).Object as IDeviceObject).Disable)
                    {
                        IDeviceObject modifyObject = SystemInstances.ObjectMgr.GetObjectToModify(project.Handle, devGuid).Object as IDeviceObject;
                        modifyObject.Disable = false;

                        SystemInstances.ObjectMgr.SetObject(((IObject)modifyObject).MetaObject, true, null);
                    }
                }
                // Address update and save run only when the cast above produced module data.
                if (thisModule != null)
                {
                    thisModule.UpdateEthercatAddress();
                    thisModule.Save();
                }
            }


            // The project is saved first, then each open editor is saved.
            project.Save();
            foreach (IEditor activeEditors in SystemInstances.Engine.EditorManager.GetEditors())
            {
                activeEditors.Save(true);
            }
        }

        /// <summary>
        /// The module to remove is located through the rack by slot number, and its guid drives
        /// both the rack removal and the object removal.
        /// </summary>
        public static void DeleteDevice(string moduleRemote, int slot) {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            var CPUGuid = ((IObject)CoDeSysDeviceHelper.GetCpuDevice(project.Handle)).MetaObject.ObjectGuid;
            List<WizardModule> wizardModulesToDelete = new List<WizardModule>();
            WizardModule wizardModule = null;
            foreach (IDeviceDescription deviceDescription in ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance<IDeviceRepository>().GetAllDevices())
            {
                if (deviceDescription.DeviceInfo.Name == moduleRemote)
                {
                    wizardModule = new WizardModule(deviceDescription, slot);
                    wizardModulesToDelete.Add(wizardModule);
                }
            }

            var config = Configuration.FindConfigurationForTarget(project.Handle, CPUGuid);

            RackDataBase rackInstance = null;
            foreach (RackDataBase tmpRack in config.GetRacks())
            {
                rackInstance = tmpRack;
                break;
            }

            // FindDeviceSlot gives the object guid stored for that slot in the first rack.
            Guid moduleOjbDelete = rackInstance.FindDeviceSlot(slot);
            ModuleDataBase moduleDelete = Configuration.FindDevice(moduleOjbDelete, project.Handle) as ModuleDataBase;

            if (moduleDelete != null)
            {
                rackInstance.RemoveDevice(moduleDelete, slot);
            }


            // The object is removed from the project after it has been taken out of the rack; the
            // module data, when found, is still updated and saved afterwards.
            SystemInstances.ObjectMgr.RemoveObject(project.Handle, moduleOjbDelete);
            if (moduleDelete != null)
            {
                moduleDelete.UpdateEthercatAddress();
                moduleDelete.Save();
            }

            project.Save();
            foreach (IEditor activeEditors in SystemInstances.Engine.EditorManager.GetEditors())
            {
                activeEditors.Save(true);
            }
        }

        /// <summary>
        /// The module is looked up at slotOld; when its data and at least one description named
        /// moduleRemote are found, the move is a DeleteDevice at slotOld followed by an AddDevice
        /// at slotNew, using the last matching description's name.
        /// </summary>
        public static void MoveDevice(string moduleRemote, int slotOld, int slotNew) {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            var CPUGuid = ((IObject)CoDeSysDeviceHelper.GetCpuDevice(project.Handle)).MetaObject.ObjectGuid;
            List<WizardModule> wizardModulesToMove = new List<WizardModule>();
            WizardModule wizardModule = null;
            foreach (IDeviceDescription deviceDescription in ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance<IDeviceRepository>().GetAllDevices())
            {
                if (deviceDescription.DeviceInfo.Name == moduleRemote)
                {
                    wizardModule = new WizardModule(deviceDescription, slotOld);
                    wizardModulesToMove.Add(wizardModule);
                }
            }

            var config = Configuration.FindConfigurationForTarget(project.Handle, CPUGuid);

            RackDataBase rackInstance = null;
            foreach (RackDataBase tmpRack in config.GetRacks())
            {
                rackInstance = tmpRack;
                break;
            }

            Guid moduleOjbMove = rackInstance.FindDeviceSlot(slotOld);
            ModuleDataBase moduleMove = Configuration.FindDevice(moduleOjbMove, project.Handle) as ModuleDataBase;

            if (moduleMove != null && wizardModule != null)
            {
                int Slots = (int)(DeviceBuilder.FindDevice(moduleMove) as ModuleBase).Slots;
                // Each of these calls saves the project and editors itself, and AddDevice creates
                // a new device object rather than reusing the removed one.
                DeleteDevice(wizardModule.DeviceDescription.DeviceInfo.Name, wizardModule.Slot);
                AddDevice(wizardModule.DeviceDescription.DeviceInfo.Name, slotNew);
               
            }

            rackInstance.Save();

            // This guid is the object found at slotOld before the move; the re-enable step runs
            // only if that object still exists in the project.
            if (SystemInstances.ObjectMgr.ExistsObject(project.Handle, moduleOjbMove))
            {
                if ((SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, moduleOjbMove).Object as IDeviceObject).Disable)
                {
                    IDeviceObject modifyObject = SystemInstances.ObjectMgr.GetObjectToModify(project.Handle, moduleOjbMove).Object as IDeviceObject;
                    modifyObject.Disable = false;

                    SystemInstances.ObjectMgr.SetObject(((IObject)modifyObject).MetaObject, true, null);
                }
            }
            if (moduleMove != null)
            {
                moduleMove.UpdateEthercatAddress();
                moduleMove.Save();
            }

            // Saved again after the delete and add steps have each saved.
            project.Save();
            foreach (IEditor activeEditors in SystemInstances.Engine.EditorManager.GetEditors())
            {
                activeEditors.Save(true);
            }
        }
    }
}
