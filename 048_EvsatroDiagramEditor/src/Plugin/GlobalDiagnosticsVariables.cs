namespace Evsatro.DiagramEditor.Plugin
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.GVLObject;
    using _3S.ElreVia.VarDeclObject;
    using CodeBase.Enuns;
    using CodeBase.Helper;
    using Protocols.Diagnostic;
    using Evsatro.Devices;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.DeviceData.Variables;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.DiagramEditor.Plugin.Interface;
    using Evsatro.Forms.Util;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;

    /// <summary>
    /// Represents the <see cref="GlobalDiagnosticsVariables"/> class.
    /// </summary>
    /// <seealso cref="ISystemInstanceRequiresInitialization"/>
    [TypeGuid("{671f2a7a-6b1a-4256-9dbd-24d8faaf8bc6}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.GlobalDiagnosticsVariables")]
    public class GlobalDiagnosticsVariables : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Address offset used for devices added to redundancy projects
        /// </summary>
        private const int RedundancyDiagAddressOffset = 0x10000;

        /// <summary>
        /// The diagnostic variable
        /// </summary>
        private DiagnosticVariable _diagnosticVariable;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalDiagnosticsVariables" /> class.
        /// </summary>
        public GlobalDiagnosticsVariables()
        {
            // Each instance owns one DiagnosticVariable; the static members reach it through
            // Instance, so they all share the state of the single system instance.
            _diagnosticVariable = new DiagnosticVariable();
        }

        /// <summary>
        /// Occurs when a new device is added to the project
        /// </summary>
        public static event ObjectEventHandler ObjectAddedInGvl;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static GlobalDiagnosticsVariables Instance
        {
            get
            {
                // This resolves the system instance from the component manager on every access;
                // the static methods rely on it being the same object whose handlers were attached
                // in OnAllSystemInstancesAvailable.
                return ComponentManager.Singleton.InstanceFactory.GetSystemInstance<GlobalDiagnosticsVariables>();
            }
        }

        /// <summary>
        /// Gets the device variables.
        /// </summary>
        /// <value>
        /// The device variables.
        /// </value>
        public IEnumerable<IVarDeclaration> ModuleVariables
        {
            get
            {
                return _diagnosticVariable.GetModuleVariables();
            }
        }

        /// <summary>
        /// Gets the submodule variables.
        /// </summary>
        /// <value>
        /// The submodule variables.
        /// </value>
        public IEnumerable<IVarDeclaration> SystemVariables
        {
            get
            {
                return _diagnosticVariable.GetSystemVariables();
            }
        }

        /// <summary>
        /// Gets the <see cref="StoreDiagnosticVariable"/> single instance.
        /// </summary>
        /// <value>
        /// The <see cref="StoreDiagnosticVariable"/> single instance.
        /// </value>
        private static IStoreDiagnosticVariable StoreDiagnosticVariableInstance
        {
            get
            {
                return ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreDiagnosticVariable>();
            }
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public static void UpdateDiagnosticsGvl()
        {
            IProject primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
            // With no primary project open nothing is loaded and the store is not asked to update.
            if (primaryProject != null)
            {
                int primaryProjectHandle = primaryProject.Handle;

                // Loading only adds devices that are not already tracked, so calling this again
                // does not duplicate entries.
                Instance._diagnosticVariable.LoadDevicesFromObjectMgr(primaryProjectHandle);
                StoreDiagnosticVariableInstance.Update();
            }
        }

        /// <summary>
        /// Assigns the default address to the diagnostic device if the diagnostic device has
        /// a different address
        /// </summary>
        /// <param name="device">The diagnostic variable</param>
        public static void AssignDefaultAddress(DeviceDataBase device)
        {
            // The free address is computed before the device is checked, so a device that already
            // has its address is still scanned against the whole configuration, including its own
            // range.
            AssignDefaultAddress(device, FindNextFreeAddress(device.Configuration));
        }

        /// <summary>
        /// Assigns the default address to the diagnostic device if the diagnostic device has
        /// a different address
        /// </summary>
        /// <param name="device">The diagnostic variable</param>
        /// <param name="address">The variable address</param>
        public static void AssignDefaultAddress(DeviceDataBase device, int address)
        {
            IecVariableRange diagInfo = device.DiagInfo;
            IecVariableRange diagAddress = DeviceHelper.MakeDiagAddress(address, device.DiagInfoSize);

            // A device with no DiagInfo is left untouched, and a device already at the computed
            // range is not saved again, which avoids a modify event for no change.
            if (diagInfo != null && diagInfo.Equals(diagAddress) == false)
            {
                // While remapping, the device is changed in place without taking a modifiable copy
                // or saving, and the GVL entry is refreshed directly because no ObjectModified
                // event will fire for it.
                if (ProfibusHelper.InRemapping)
                {
                    device.DiagInfo = diagAddress;
                    Instance._diagnosticVariable.UpdateDeviceOnDiagnosticGvl(device.MetaObject.ProjectHandle, device.MetaObject.ObjectGuid);
                }
                else
                {
                    // Outside remapping, the change has to go through a modifiable copy and Save
                    // so the object manager persists it; that save then raises ObjectModified,
                    // which OnObjectModified handles.
                    device.GetModifyableCopy();
                    device.DiagInfo = diagAddress;
                    device.Save();
                }
            }
        }

        /// <summary>
        /// Finds the next free address for diagnostic address.
        /// </summary>
        /// <param name="config">The configuration to find the next free address for diagnostics</param>
        /// <returns>The next free address</returns>
        public static int FindNextFreeAddress(Configuration config)
        {
            // Primary/secondary redundant projects take diagnostic addresses from a fixed block
            // starting at RedundancyDiagAddressOffset (0x10000 = 65536); all other projects start
            // at the target's diagnostics start address.
            if (RedundancyHelper.GetRedundancyInfo(config.ProjectHandle) == RedundancyInfoEnum.PrimarySecondary)
            {
                // Address range 65536 to 65536 + 0x3FFF are free address ranges for the redundant devices
                // Space in between diagnosis and process data is for special devices like motors and eds sync unit.
                int nextFreeAddress = RedundancyDiagAddressOffset;

                foreach (DeviceDataBase device in config)
                {
                    // Devices with a zero diagnostic size, or with no range assigned yet, do not
                    // reserve any space and are skipped.
                    if (device.DiagInfoSize != 0)
                    {
                        if (device.DiagInfo != null)
                        {
                            IecVariableRange iecVarRange = device.DiagInfo;

                            // First free address is the last address occupied :)
                            int lastAddress = iecVarRange.End.Address;

                            // Address is increased if it comes in the address range covered for redundant devices
                            // It will be last address of the last device occupying in the range (65536 - 0x3FFF)
                            if ((nextFreeAddress <= lastAddress) && (lastAddress <= 80 * 1024))
                            {
                                // For a Master in fullduplex mode the diag create an area for internal MPTool
                                if (ProfibusHelper.IsProfibusMaster(device.DeviceObject.DeviceInfo.Categories))
                                {
                                    // A Profibus master reserves its internal diagnostics area
                                    // starting from the range start, so the next address is Start
                                    // + that size rather than End + 1.
                                    int slaveAddress = ProfibusHelper.GetInternalDiagnosticsSizeMaster(device.DeviceObject);
                                    nextFreeAddress = iecVarRange.Start.Address + slaveAddress;
                                }
                                else
                                {
                                    nextFreeAddress = iecVarRange.End.Address + 1;
                                }
                            }
                        }
                    }
                }

                return nextFreeAddress;
            }
            else
            {
                // First address for diagnostic variable is Target.DiagnosticStartAddress
                int nextFreeAddress = config.Target.DiagnosticsStartAddress;

                // Devices are visited in configuration order, and the candidate only moves forward
                // when a range ends at or after it; the result is therefore just past the highest
                // range met in that order, not the first gap between ranges.
                foreach (DeviceDataBase device in config)
                {
                    if (device.DiagInfoSize != 0)
                    {
                        if (device.DiagInfo != null)
                        {
                            // Only compare addresses if the device has an address assigned                     
                            if (nextFreeAddress <= device.DiagInfo.End.Address)
                            {
                                // For a Master in fullduplex mode the diag create an area for internal MPTool
                                if (ProfibusHelper.IsProfibusMaster(device.DeviceObject.DeviceInfo.Categories))
                                {
                                    int slaveAddress = ProfibusHelper.GetInternalDiagnosticsSizeMaster(device.DeviceObject);
                                    nextFreeAddress = device.DiagInfo.Start.Address + slaveAddress;
                                }
                                else
                                {
                                    nextFreeAddress = device.DiagInfo.End.Address + 1;
                                }
                            }
                        }
                    }
                }

                return nextFreeAddress;
            }
        }

        /// <summary>
        /// Once all system instances are available, an initialization takes place, for which this
        /// method is called.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            // The order matters: object manager and engine handlers must be in place before the
            // store first gets this variable source, and the wizard hook comes last.
            AttachObjectManager();
            AttachEngine();
            AttachStoreDiagnosticVariable();
            AttachBehavioralHooks();
        }

        /// <summary>
        /// Called when an object is added to the project
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        public void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            IMetaObjectStub mostub = SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            // The event is raised only for devices newly tracked; duplicates and devices without a
            // diagnostic variable raise nothing.
            if (_diagnosticVariable.TryAdd(mostub))
            {
                if (ObjectAddedInGvl != null)
                {
                    ObjectAddedInGvl(this, new ObjectEventArgs(e.ProjectHandle, e.ObjectGuid, e.Index));
                }
            }
        }

        /// <summary>
        /// Called after the wizard finishes
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void OnProjectWizardCompleted(object sender, EventArgs e)
        {
            // This assumes a primary project exists once the wizard completes; a null project here
            // would throw.
            int projectHandle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
            IntegratedIoGvl gvl = new IntegratedIoGvl(SystemInstances.Engine.Projects.PrimaryProject);
            // The default integrated I/O data is inserted before devices are loaded, so the
            // diagnostics scan already sees the devices it creates.
            gvl.InsertDefaultData();

            _diagnosticVariable.LoadDevicesFromObjectMgr(projectHandle);
            StoreDiagnosticVariableInstance.Update();

            // A missing standard library only produces a warning; the wizard result is kept.
            if (!LibraryHelper.AddLibraryToProject(projectHandle, "Standard", "System"))
            {
                SystemInstances.Engine.MessageService.Warning(Strings.NoStandardLibraryInstalled);
            }
        }

        /// <summary>
        /// Attaches the store diagnostic variable.
        /// </summary>
        private void AttachStoreDiagnosticVariable()
        {
            StoreDiagnosticVariableInstance.Add(_diagnosticVariable);
        }

        /// <summary>
        /// Attaches the engine.
        /// </summary>
        private void AttachEngine()
        {
            SystemInstances.Engine.Projects.BeforePrimaryProjectSwitched += new PrimaryProjectSwitchedEventHandler(OnBeforePrimaryProjectSwitched);
        }

        /// <summary>
        /// Attaches the object manager.
        /// </summary>
        private void AttachObjectManager()
        {
            SystemInstances.ObjectMgr.ObjectModified += new ObjectModifiedEventHandler(OnObjectModified);
            SystemInstances.ObjectMgr.ObjectRemoved += new ObjectRemovedEventHandler(OnObjectRemoved);
        }

        /// <summary>
        /// Attaches the behavioral hooks.
        /// </summary>
        private void AttachBehavioralHooks()
        {
            ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IBehavioralHooks>().WizardProjectCompleted += OnProjectWizardCompleted;
        }

        /// <summary>
        /// Called before the primary project switched.
        /// </summary>
        /// <param name="oldProject">The old project.</param>
        /// <param name="newProject">The new project.</param>
        private void OnBeforePrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            // This runs before the switch, so the tracked set is rebuilt from the new project's
            // existing diagnostic GVLs instead of from every object in it.
            _diagnosticVariable.LoadDevicesFromGvl(newProject);
        }

        /// <summary>
        /// Called when an object is modified.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            _diagnosticVariable.UpdateDeviceOnDiagnosticGvl(e.ProjectHandle, e.ObjectGuid);
        }

        /// <summary>
        /// Called when the object is removed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            // Only device objects are handled. The store is marked for update before the entry is
            // dropped, because the next GVL build must leave that device out.
            if (e.MetaObject.Object is IDeviceObject)
            {
                StoreDiagnosticVariableInstance.NeedUpdate();
                _diagnosticVariable.Remove(e.MetaObject);
            }
        }

        /// <summary>
        /// Represents the Diagnostic Variable interface.
        /// </summary>
        /// <seealso cref="IDiagnosticVariable"/>
        private class DiagnosticVariable : IDiagnosticVariable
        {
            /// <summary>
            /// The identifier regex text
            /// </summary>
            private const string IdentifierRegexText = @"[A-z0-9_]+";

            /// <summary>
            /// The direct variable regex text
            /// </summary>
            private const string DirectVariableRegexText = @"%Q[WBX][0-9.]+[0-9]";

            /// <summary>
            /// Variable declaration regex text
            /// </summary>
            private const string VarDeclRegexText = @"(?<VarDeclar>(?<VarName>{0})(\s+AT\s+{1})?(\s*:\s*){0}\s*;)";
           
            /// <summary>
            /// The variable declaration regular expression
            /// </summary>
            private static Regex varDeclRegex = new Regex(
                string.Format(CultureInfo.InvariantCulture, VarDeclRegexText, IdentifierRegexText, DirectVariableRegexText),
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

            /// <summary>
            /// The devices in the diagnostic GVL
            /// </summary>
            private DevicesInGvl _devicesInGvl = new DevicesInGvl();

            /// <summary>
            /// Try adds the specified device MOS.
            /// </summary>
            /// <param name="deviceMos">The device MOS.</param>
            /// <returns>Returns true if the device mos was not existent then inserted
            /// successfully</returns>
            public bool TryAdd(IMetaObjectStub deviceMos)
            {
                if (_devicesInGvl.TryAdd(deviceMos))
                {
                    // The store is marked for update first, then the new device gets a free
                    // address; that address step may save the device and raise ObjectModified.
                    GlobalDiagnosticsVariables.StoreDiagnosticVariableInstance.NeedUpdate();

                    // If FindDevice returned null, AssignDefaultAddress would fail on
                    // device.Configuration; this relies on CanAdd having found the same device
                    // just before.
                    DeviceDataBase device = Configuration.FindDevice(deviceMos);
                    GlobalDiagnosticsVariables.AssignDefaultAddress(device);

                    return true;
                }

                return false;
            }

            /// <summary>
            /// Removes the specified <see cref="IMetaObject"/> MOS.
            /// </summary>
            /// <param name="metaObj">The <see cref="IMetaObject"/> MOS.</param>
            public void Remove(IMetaObject metaObj)
            {
                _devicesInGvl.Remove(metaObj);
            }

            /// <summary>
            /// Gets the system variables.
            /// </summary>
            /// <returns>The sub module variables.</returns>
            public IEnumerable<IVarDeclaration> GetSystemVariables()
            {
                return _devicesInGvl.GetDiagnosticVariableToGvl(false);
            }

            /// <summary>
            /// Gets the module variables.
            /// </summary>
            /// <returns>The device diagnostic variables.</returns>
            public IEnumerable<IVarDeclaration> GetModuleVariables()
            {
                return _devicesInGvl.GetDiagnosticVariableToGvl(true);
            }

            /// <summary>
            /// Clears this instance.
            /// </summary>
            public void Clear()
            {
                _devicesInGvl.Clear();
            }

            /// <summary>
            /// Loads the devices from object manager.
            /// </summary>
            /// <param name="projectHandle">The project handle.</param>
            public void LoadDevicesFromObjectMgr(int projectHandle)
            {
                foreach (Guid id in SystemInstances.ObjectMgr.GetAllObjects(projectHandle))
                {
                    IMetaObjectStub mos = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, id);
                    TryAdd(mos);
                }
            }

            /// <summary>
            /// Loadings all devices from the specified GVL.
            /// </summary>
            /// <param name="project">The project.</param>
            public void LoadDevicesFromGvl(IProject project)
            {
                // The list is cleared even when project is null, so closing the project leaves
                // nothing tracked.
                _devicesInGvl.Clear();

                if (project != null)
                {
                    int projectHandle = project.Handle;

                    string[] gvlNames = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreDiagnosticVariable>().GetDiagnosticVariablesGvlNames();

                    foreach (var gvlName in gvlNames)
                    {
                        LoadIndividualGvl(projectHandle, gvlName);
                    }
                }
            }

            /// <summary>
            /// Updates the device on diagnostic GVL.
            /// </summary>
            /// <param name="projectHandle">The project handle.</param>
            /// <param name="objectGuid">The object unique identifier.</param>
            public void UpdateDeviceOnDiagnosticGvl(int projectHandle, Guid objectGuid)
            {
                DeviceDataBase deviceDataBase = Configuration.FindDevice(objectGuid, projectHandle);
                if (deviceDataBase == null)
                {
                    return;
                }

                IVarDeclaration deviceDiagnosticvarDecl = deviceDataBase.GetVarDeclaration();
                if (deviceDiagnosticvarDecl == null)
                {
                    return;
                }

                IStoreDiagnosticVariable storeDiagnosticVariable = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreDiagnosticVariable>();
                // Only the combined "Diagnostics" or "Module_Diagnostics" GVL is checked here, so
                // a project that has neither never triggers an update from a modification.
                string gvlName = storeDiagnosticVariable.IsSeparateDiagnosticVariables ? "Module_Diagnostics" : "Diagnostics";
                if (GetDiagnosticGvlObject(projectHandle, gvlName) == null)
                {
                    // Device Diagnostic Gvl not exists
                    return;
                }

                IVarDeclaration diag = _devicesInGvl.GetVariableDeclaration(projectHandle, objectGuid);
                if (diag == null)
                {
                    return;
                }

                // An update is requested only when name, address or type differ from the values
                // cached at the last GVL build; any other change to the device is ignored.
                if (diag.Name != deviceDiagnosticvarDecl.Name
                    || diag.Address != deviceDiagnosticvarDecl.Address
                    || diag.Type != deviceDiagnosticvarDecl.Type)
                {
                    GlobalDiagnosticsVariables.StoreDiagnosticVariableInstance.NeedUpdate();
                }
            }

            /// <summary>
            /// Gets the diagnostic GVL object.
            /// </summary>
            /// <param name="projectHandle">The project handle.</param>
            /// <param name="name">The GVL name.</param>
            /// <returns>The GVL object.</returns>
            private static IGVLObject GetDiagnosticGvlObject(int projectHandle, string name)
            {
                return GvlHelper.GetGvl(projectHandle, name);
            }

            /// <summary>
            /// Gets the device.
            /// </summary>
            /// <param name="projectHandle">The project handle.</param>
            /// <param name="deviceName">The device name.</param>
            /// <returns>The device mos stub.</returns>
            private static IMetaObjectStub GetDevice(int projectHandle, string deviceName)
            {
                // Objects are looked up by name, and only the first one whose type is the device
                // object type is taken; other objects with the same name are skipped.
                return SystemInstances.ObjectMgr.GetAllObjects(projectHandle, deviceName)
                    .Select(id => SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, id))
                    .Where(mos => TypeGuidAttribute.FromType(mos.ObjectType).Guid == CodeBase.Guids.ObjectGuids.DeviceObjectGuid)
                    .FirstOrDefault();
            }

            /// <summary>
            /// Loads the individual gvl.
            /// </summary>
            /// <param name="projectHandle">The project handle.</param>
            /// <param name="name">The GVL name.</param>
            private void LoadIndividualGvl(int projectHandle, string name)
            {
                IGVLObject gvl = GetDiagnosticGvlObject(projectHandle, name);
                if (gvl == null)
                {
                    return;
                }

                // This assumes the GVL interface provides a language model snippet; otherwise the
                // cast yields null and the call throws.
                string decl = (gvl.Interface as ILanguageModelSnippetProvider).GetDeclarationSnippet();
                MatchCollection varDeclMatches = varDeclRegex.Matches(decl);

                // The resulting pattern is ^DG_(?<DeviceName>.+?)$, so "DG_Rack1" gives device
                // name "Rack1". Names without the prefix give an empty device name, which is then
                // looked up as such.
                string deviceDiagVarRegex = "DG_{0}".Replace("{0}", "(?<DeviceName>.+?)");
                Regex deviceDiagVar = new Regex(string.Format(CultureInfo.InvariantCulture, "^{0}$", deviceDiagVarRegex), RegexOptions.Compiled | RegexOptions.IgnoreCase);

                foreach (Match varDeclMatch in varDeclMatches)
                {
                    string varName = varDeclMatch.Groups["VarName"].Value;
                    string deviceName = deviceDiagVar.Match(varName).Groups["DeviceName"].Value;

                    IMetaObjectStub devMos = GetDevice(projectHandle, deviceName);
                    if (devMos != null)
                    {
                        _devicesInGvl.TryAdd(devMos);
                    }
                }
            }
        }

        /// <summary>
        /// Represents the device in the diagnostic GVL.
        /// </summary>
        private class DevicesInGvl
        {
            /// <summary>
            /// The devices
            /// </summary>
            private List<DeviceDiagnosticVariable> _devices = new List<DeviceDiagnosticVariable>();

            /// <summary>
            /// Try adds the specified device MOS.
            /// </summary>
            /// <param name="deviceMos">The device MOS.</param>
            /// <returns>Returns true if the device mos was not existent then inserted
            /// successfully</returns>
            public bool TryAdd(IMetaObjectStub deviceMos)
            {
                if (CanAdd(deviceMos))
                {
                    _devices.Add(new DeviceDiagnosticVariable
                    {
                        MetaObjectStub = deviceMos
                    });

                    return true;
                }

                return false;
            }

            /// <summary>
            /// Removes the specified device MOS.
            /// </summary>
            /// <param name="metaObj">The <see cref="IMetaObject"/> device MOS.</param>
            public void Remove(IMetaObject metaObj)
            {
                // If no entry matches, FirstOrDefault returns null and List.Remove(null) removes
                // nothing.
                _devices.Remove(_devices.Where(x => x.MetaObjectStub.ObjectGuid == metaObj.ObjectGuid).FirstOrDefault());
            }

            /// <summary>
            /// Gets the module diagnostic variable to gvl.
            /// </summary>
            /// <param name="isOnlyModules">if set to <c>true</c> [is only modules].</param>
            /// <returns>
            /// A boolean value representing whether the current object is instance this class
            /// </returns>
            public IEnumerable<IVarDeclaration> GetDiagnosticVariableToGvl(bool isOnlyModules)
            {
                List<DeviceDiagnosticVariable> devicesToRemove = new List<DeviceDiagnosticVariable>();

                // This is an iterator: nothing runs until it is enumerated, and the cached values
                // and cleanup only happen when the caller enumerates it to the end.
                foreach (DeviceDiagnosticVariable device in _devices)
                {
                    DeviceDataBase deviceData = Configuration.FindDevice(device.MetaObjectStub);

                    if (deviceData != null)
                    {
                        IVarDeclaration diag = null;

                        int[] parentCategories = deviceData.DeviceObject.DeviceInfo.Categories;
                        // CPUs are never modules. Other devices count as modules when their
                        // categories descend from one of these category numbers or mark a Profibus
                        // master.
                        bool isModule = deviceData is ICpuDevice == false && (
                                        DeviceCategories.IsDescendetCategory(parentCategories, 41000)
                                        || DeviceCategories.IsDescendetCategory(parentCategories, 4098)
                                        || DeviceCategories.IsDescendetCategory(parentCategories, 48000)
                                        || DeviceCategories.IsDescendetCategory(parentCategories, 44000)
                                        || DeviceCategories.IsDescendetCategory(parentCategories, 45000)
                                        || DeviceCategories.IsDescendetCategory(parentCategories, 43121)
                                        || DeviceCategories.IsDescendetCategory(parentCategories, 43111)
                                        || ProfibusHelper.IsProfibusMaster(parentCategories));

                        // static variable modules discrimination
                        if ((isOnlyModules && isModule) || (!isOnlyModules && !isModule))
                        {
                            if (deviceData != null)
                            {
                                diag = deviceData.GetVarDeclaration();
                                if (diag != null)
                                {
                                    string deviceDiagName = deviceData.DiagVariableName;
                                    // The stored qualified name is compared only by its last
                                    // dotted part, so a variable that only moves to another GVL is
                                    // not saved again; a rename rewrites it as "Gvl.Name".
                                    if ((deviceDiagName != null) && (string.Equals(deviceDiagName.Split('.').LastOrDefault(), diag.Name, StringComparison.InvariantCulture) == false))
                                    {
                                        IStoreDiagnosticVariable storeDiagVariable = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreDiagnosticVariable>();
                                        string diagnosticGvl = string.Empty;
                                        if (storeDiagVariable.IsSeparateDiagnosticVariables)
                                        {
                                            diagnosticGvl = isModule ? "Module_Diagnostics" : "System_Diagnostics";
                                        }
                                        else
                                        {
                                            diagnosticGvl = "Diagnostics";
                                        }

                                        string diagVarDeviceName = string.Format("{0}.{1}", diagnosticGvl, diag.Name);

                                        deviceData.GetModifyableCopy();
                                        deviceData.DiagVariableName = diagVarDeviceName;
                                        deviceData.Save();
                                    }

                                    // These values are the baseline that
                                    // UpdateDeviceOnDiagnosticGvl compares against to decide
                                    // whether an update is needed.
                                    device.Name = diag.Name;
                                    device.Address = diag.Address;
                                    device.Type = diag.Type;

                                    yield return diag;

                                    continue;
                                }
                            }

                            // Devices that no longer have a variable declaration are dropped, but
                            // only after the loop, because changing _devices while it is
                            // enumerated would throw.
                            devicesToRemove.Add(device);
                        }
                    }
                };

                _devices.RemoveAll((deviceDiagnostic) => devicesToRemove.Contains(deviceDiagnostic));
            }

            /// <summary>
            /// Clears this instance.
            /// </summary>
            public void Clear()
            {
                _devices.Clear();
            }

            /// <summary>
            /// Gets the variable declaration.
            /// </summary>
            /// <param name="projectHandle">The project handle.</param>
            /// <param name="objectGuid">The object unique identifier.</param>
            /// <returns>The variable declaration.</returns>
            public IVarDeclaration GetVariableDeclaration(int projectHandle, Guid objectGuid)
            {
                DeviceDiagnosticVariable device = FindDeviceDiagnostic(projectHandle, objectGuid);
                if (device != null)
                {
                    return new GvlVarDeclaration
                    {
                        Name = device.Name,
                        Address = device.Address,
                        Type = device.Type
                    };
                }

                return null;
            }

            /// <summary>
            /// Determines whether this instance can add to the specified device MOS.
            /// </summary>
            /// <param name="deviceMos">The device MOS.</param>
            /// <returns>A boolean value representing whether this instance can add to the specified
            /// device MOS class</returns>
            private bool CanAdd(IMetaObjectStub deviceMos)
            {
                int projectHandle = deviceMos.ProjectHandle;
                Guid objectGuid = deviceMos.ObjectGuid;

                // An entry is allowed only for a device found in its configuration that has a
                // diagnostic variable and is not tracked yet, keyed by project handle and object
                // GUID.
                DeviceDataBase deviceData = Configuration.FindDevice(objectGuid, projectHandle);
                if (deviceData != null)
                {
                    bool hasVariable = deviceData.GetVarDeclaration() != null;
                    bool exists = this.FindDeviceDiagnostic(projectHandle, objectGuid) != null;

                    if (hasVariable && exists == false)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Finds the device diagnostic.
            /// </summary>
            /// <param name="projectHandle">The project handle.</param>
            /// <param name="objectGuid">The object unique identifier.</param>
            /// <returns>The <see cref="DeviceDiagnosticVariable"/> instance.</returns>
            private DeviceDiagnosticVariable FindDeviceDiagnostic(int projectHandle, Guid objectGuid)
            {
                return _devices.Find((deviceDiag) =>
                {
                    return deviceDiag.MetaObjectStub.ProjectHandle == projectHandle
                        && deviceDiag.MetaObjectStub.ObjectGuid == objectGuid;
                });
            }
        }

        /// <summary>
        /// Represents the device diagnostic variable.
        /// </summary>
        private class DeviceDiagnosticVariable
        {
            /// <summary>
            /// Gets or sets the <see cref="IMetaObject"/> stub.
            /// </summary>
            /// <value>
            /// The <see cref="IMetaObject"/> stub.
            /// </value>
            public IMetaObjectStub MetaObjectStub { get; set; }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the address.
            /// </summary>
            /// <value>
            /// The address.
            /// </value>
            public string Address { get; set; }

            /// <summary>
            /// Gets or sets the type.
            /// </summary>
            /// <value>
            /// The type.
            /// </value>
            public string Type { get; set; }
        }
    }
}
