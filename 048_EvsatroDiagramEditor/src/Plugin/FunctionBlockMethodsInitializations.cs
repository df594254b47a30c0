/*
 * Blocks two reserved object names and registers code-generation language model providers around
 * compilation, but only for projects that contain the device returned by GetNextoPlcDevice or
 * checked by HasNextoPlcDevice. The constructor attaches the add and rename handlers right away.
 * The compile handlers are attached only once all system instances exist. Before a compile, the
 * handler removes the VFinit POU and GVL and then puts the providers for that compile. After a
 * compile, the function provider is put again. Adding or renaming an object to
 * FB_Execute_All_VFinit or GvlVFInit is cancelled unless CommonCode.IsSystemImportFBInit is set.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using CodeBase;
using System;
using Evsatro.Devices.FunctionBlocks;
using Evsatro.Utilities;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Initializes the Callback and the FB_Execute_All_VFinit.
    /// </summary>
    [TypeGuid("{bc25e06f-5113-4f94-aa4c-67f0a926d84a}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.FunctionBlockMethodsInitializations")]
    public class FunctionBlockMethodsInitializations
    {
        public FunctionBlockMethodsInitializations()
        {
            _3S.ElreVia.Core.SystemInstances.ObjectMgr.ObjectRenaming += OnObjectRenaming;
            _3S.ElreVia.Core.SystemInstances.ObjectMgr.ObjectAdding += ObjectMgr_ObjectAdding;
            // The compile handlers are attached inside this callback, so LanguageModelMgr is only
            // touched after the component manager reports that every system instance has been
            // created.
            ComponentManager.Singleton.AllSystemInstancesCreated += (s, e) =>
            {
                _3S.ElreVia.Core.SystemInstances.LanguageModelMgr.AfterCompile += OnAfterCompile;
                _3S.ElreVia.Core.SystemInstances.LanguageModelMgr.BeforeCompile += OnBeforeCompile;
            };
        }

        /// <summary>
        /// Registers the function language model after the compilation of the project.
        /// </summary>
        private void OnAfterCompile(object sender, CompileEventArgs e)
        {
            var project = AP.Engine.Projects.PrimaryProject;

            // The false argument is passed as it stands. A null result means the project has no
            // such device, and the handler then does nothing.
            IDeviceObject nextoDevice = CoDeSysDeviceHelper.GetNextoPlcDevice(project, false);

            if (nextoDevice == null)
            {
                return;
            }

            AP.LanguageModelMgr.PutLanguageModel(new FunctionLanguageModelProvider(project.Handle, e.ApplicationGuid), true);
        }

        /// <summary>
        /// Creates the FB_Execute_All_VFinit before the compilation of the project.
        /// </summary>
        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            var project = AP.Engine.Projects.PrimaryProject;

            IDeviceObject nextoDevice = CoDeSysDeviceHelper.GetNextoPlcDevice(project, false);

            if (nextoDevice == null)
            {
                return;
            }

            // The removal runs before any provider is put, so the old VFinit POU and GVL are gone
            // before this compile's providers are registered.
            RemoveLateLanguageModelBeforeCompile(project);

            AP.LanguageModelMgr.PutLanguageModel(new FunctionLanguageModelProvider(project.Handle, e.ApplicationGuid), true);

            // The provider is tied to the project, the compiled application and the device's
            // object GUID.
            AP.LanguageModelMgr.PutLanguageModel(new ExecuteAllVFInitLanguageModelProvider(project.Handle, e.ApplicationGuid, nextoDevice.MetaObject.ObjectGuid), true);

            // Only projects that RedundancyHelper reports as redundant get the callback provider.
            // It is built from project.ActiveApplication, not from the application GUID of the
            // compile event.
            if ((nextoDevice != null) && RedundancyHelper.IsRedundant(project.Handle))
            {
                CallbackVfInitProvider lmp = new CallbackVfInitProvider(project.Handle, project.ActiveApplication, nextoDevice.MetaObject.ObjectGuid);
                AP.LanguageModelMgr.PutLanguageModel(lmp, true);
            }
        }

        /// <summary>
        /// Prevent objects to be added if the name is equal with FB_Execute_All_VFinit or GvlVFInit.
        /// </summary>
        private void ObjectMgr_ObjectAdding(object sender, ObjectAddingEventArgs e)
        {
            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(e.ProjectHandle))
            {
                return;
            }

            // String.Equals is ordinal and case-sensitive, so "GvlVFInit" is blocked but
            // "gvlvfinit" is not.
            if (e.Name.Equals("FB_Execute_All_VFinit") || e.Name.Equals("GvlVFInit"))
            {
                // While the system import flag is set, objects with these names can be created.
                // Otherwise the add is cancelled with a message that shows the name and the
                // product name.
                if (!CommonCode.IsSystemImportFBInit)
                {
                    e.Cancel(new CancelException(
                        string.Format(Strings.FunctionBlockMethodsInitialization_NameReserved, e.Name, ProductOEMCustomization.Name)));
                }
            }
        }

        /// <summary>
        /// Prevent objects to be renamed if the name(s) are equal or will become equal with FB_Execute_All_VFinit or GvlVFInit.
        /// </summary>
        private void OnObjectRenaming(object sender, ObjectRenamingEventArgs e)
        {
            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(e.ProjectHandle))
            {
                return;
            }

            // Only the target name is checked. An object already named FB_Execute_All_VFinit can
            // still be renamed to something else.
            if (e.NewName.Equals("FB_Execute_All_VFinit") || e.NewName.Equals("GvlVFInit"))
            {
                if (!CommonCode.IsSystemImportFBInit)
                {
                    e.Cancel(new CancelException(
                        string.Format(Strings.FunctionBlockMethodsInitialization_NameReserved, e.NewName, ProductOEMCustomization.Name)));
                }
            }
        }

        /// <summary>
        /// Removes the LanguageModelProvider FB_Execute_All_VFinit before the compilation.
        /// </summary>
        public void RemoveLateLanguageModelBeforeCompile(IProject project)
        {
            // The removal is done by project handle through the static helper, so this method
            // needs no instance state.
            ExecuteAllVFInitLanguageModelProvider.RemoveVFInitPouAndGvl(project.Handle);
        }
    }
}
