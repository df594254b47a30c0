/*
 * Tracks which project devices have a diagnostic variable and tells the diagnostic variable store
 * when that set or a variable changes. Once all system instances exist, the singleton registers
 * its DiagnosticVariable with the store and subscribes to object modified and removed events,
 * primary project switches and target wizard completion. DiagnosticVariable keeps a DevicesInGvl
 * list of DeviceDiagnosticVariable entries. It fills the list either by scanning every project
 * object, which also gives newly tracked devices a default diagnostic address, or by parsing the
 * declarations of existing diagnostic GVLs. Changes are reported to the store with NeedUpdate or
 * Update.
 */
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

using ObjectGuids = CodeBase.Guids.ObjectGuids;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices;
using CodeObject;
using CodeBase;
using Evsatro.DiagramEditor.Diagnostic;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities.IecVar;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{671f2a7a-6b1a-4256-9dbd-24d8faaf8bc6}")]
    [SystemInterface("Evsatro.DiagramEditor.GlobalDiagnosticsVariables")]
    public class GlobalDiagnosticsVariables : ISystemInstanceRequiresInitialization
    {
        #region Events
        /// <summary>
        /// Raised by OnObjectAdded only when the object became a newly tracked device, with this
        /// instance as sender and args copying the project handle, guid and index.
        /// </summary>
        public static event ObjectEventHandler ObjectAddedInGvl;

        #endregion

        #region Properties
        /// <summary>
        /// Resolved through the component manager on every access; the static methods reach the
        /// shared tracking state through it.
        /// </summary>
        public static GlobalDiagnosticsVariables Instance
        {
            get
            {
                return ComponentManager.Singleton.InstanceFactory.GetSystemInstance<GlobalDiagnosticsVariables>();
            }
        }

        private static Protocols.Diagnostic.IStoreDiagnosticVariable StoreDiagnosticVariableInstance
        {
            get { return AP.Deps.StoreDiagnosticVariable; }
        }

        #endregion

        #region Interface Implementation

        /// <summary>
        /// Rescans every object of the primary project so that untracked devices with a diagnostic
        /// variable are added, then asks the store for a full update; without a primary project
        /// nothing happens.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        public static void UpdateDiagnosticsGvl()
        {
            IProject project =  AP.Deps.Engine.Projects.PrimaryProject;
            if (project == null)
                return;

            int handle = project.Handle;
            Instance._diagnosticVariable.LoadDevicesFromObjectMgr(handle);
            StoreDiagnosticVariableInstance.Update();
        }

        /// <summary>
        /// Devices without a diagnostic range are left alone; otherwise the next free address is
        /// looked up and applied through the overload below.
        /// </summary>
        public static void AssignDefaultAddress(DeviceDataBase device)
        {
            if (device.DiagInfo == null)
                return;

            int freeAddress = DiagnosticAddressFinder.FindNextFreeAddress(device);
            AssignDefaultAddress(device, freeAddress);
        }

        public static void AssignDefaultAddress(DeviceDataBase device, int address)
        {
            IecVariableRange iecVariableRange = device.DiagInfo;
            // Builds the range the device would have at the given address with its current size;
            // if it equals the present range, nothing is written and no save happens.
            IecVariableRange newDiagAddress = Evsatro.Devices.Configurations.Helpers.DeviceHelper.MakeDiagAddress(address, device.DiagInfoSize);

            if (iecVariableRange == null || iecVariableRange.Equals(newDiagAddress))
                return;

            // While remapping, the range is set on the device data without a modifiable copy or
            // save, and the change check for this device runs directly.
            if (ProfibusHelper.InRemapping)
            {
                device.DiagInfo = newDiagAddress;
                Instance._diagnosticVariable.UpdateDeviceOnDiagnosticGvl(device.MetaObject.ProjectHandle,
                                                             device.MetaObject.ObjectGuid);
                return;
            }

            // Outside remapping, a modifiable copy is requested before the range is written, and
            // the device is saved afterwards.
            device.GetModifyableCopy();
            device.DiagInfo = newDiagAddress;
            device.Save();
        }

        public void OnAllSystemInstancesAvailable()
        {
            // These steps use other system instances through AP.Deps, so they run here rather than
            // in the constructor.
            AttachObjectManager();
            AttachEngine();
            AttachStoreDiagnosticVariable();
            AttachBehavioralHooks();
        }

        public void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            IMetaObjectStub deviceMos = AP.Deps.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

            // TryAdd rejects objects without device data or a diagnostic declaration, and devices
            // already tracked; for accepted ones it also marks the store dirty and assigns a
            // default address.
            bool devicesInGvlChanged = _diagnosticVariable.TryAdd(deviceMos);
            if (devicesInGvlChanged &&
                ObjectAddedInGvl != null)
            {
                ObjectAddedInGvl(this, new ObjectEventArgs(e.ProjectHandle, e.ObjectGuid, e.Index));
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// After the target wizard completes, each PLC whose application passes the PLC device
        /// check gets the integrated IO GVL default data, then the project is rescanned and the
        /// store updated; with several such PLCs these steps repeat once per PLC.
        /// </summary>
        private void OnProjectWizardCompleted(object sender, EventArgs e)
        {
            IProject currentProject = AP.PrimaryProject;
            if (currentProject == null)
                return;

            var allPlcsDevices = Finder.GetAllPlcsDevices();
            foreach (var plc in allPlcsDevices)
            {
                var application = Finder.GetApplicationFrom(plc);

                if (application != null && NextoDeviceHelper.HasNextoPlcDevice(application))
                {
                    new Forms.Util.IntegratedIoGvl(currentProject).InsertDefaultData();
                    _diagnosticVariable.LoadDevicesFromObjectMgr(currentProject.Handle);
                    StoreDiagnosticVariableInstance.Update();
                }

            }
        }

        #region Private

        public GlobalDiagnosticsVariables()
        {
            _diagnosticVariable = new DiagnosticVariable();
        }

        private void AttachStoreDiagnosticVariable()
        {
            StoreDiagnosticVariableInstance.Add(_diagnosticVariable);
        }

        private void AttachEngine()
        {
            AP.Deps.Engine.Projects.BeforePrimaryProjectSwitched +=
                OnBeforePrimaryProjectSwitched;
        }

        private void AttachObjectManager()
        {
            AP.Deps.ObjectMgr.ObjectModified += OnObjectModified;
            AP.Deps.ObjectMgr.ObjectRemoved += OnObjectRemoved;
        }

        private void AttachBehavioralHooks()
        {
            AP.Deps.TargetWizardMonitor.WizardProjectCompleted += OnProjectWizardCompleted;
        }

        private void OnBeforePrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
             // Runs before the switch with the incoming project: the tracked list is rebuilt from
             // that project's diagnostic GVLs.
             _diagnosticVariable.LoadDevicesFromGvl(newProject);
        }

        private void OnObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            // Only compares the current declaration with the cached one; the cache is refreshed
            // later, when GetDiagnosticVariableToGvl is enumerated.
            _diagnosticVariable.UpdateDeviceOnDiagnosticGvl(e.ProjectHandle, e.ObjectGuid);
        }

        private void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            // Removals during a project update are ignored, so tracked entries survive it.
            if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating)
                return;

            if (!(e.MetaObject.Object is IDeviceObject))
            {
                return;
            }
            // The store is marked dirty before the entry is dropped by object guid.
            StoreDiagnosticVariableInstance.NeedUpdate();
            _diagnosticVariable.Remove(e.MetaObject);
        }

        #endregion
        private readonly DiagnosticVariable _diagnosticVariable;
        #endregion

        #region Local classes

        /// <summary>
        /// Implements the store's IDiagnosticVariable on top of a DevicesInGvl list, adding store
        /// notification and default addressing around the list operations.
        /// </summary>
        private class DiagnosticVariable : Protocols.Diagnostic.IDiagnosticVariable
        {
            private const string IdentifierRegexText = "[A-z0-9_]+";
            private const string DirectVariableRegexText = @"%Q[WBX][0-9.]+[0-9]";

            /// <summary>
            /// With both patterns filled in, a declaration such as DG_Rack1 AT %QB100 : T_DIAG;
            /// matches with VarName DG_Rack1; the AT part is optional and case is ignored.
            /// </summary>
            private const string VarDeclRegexText =
                @"(?<VarDeclar>(?<VarName>{0})(\s+AT\s+{1})?(\s*:\s*){0}\s*;)";

            private static readonly Regex varDeclRegex =
                new Regex(
                    String.Format(CultureInfo.InvariantCulture, VarDeclRegexText, IdentifierRegexText,
                                  DirectVariableRegexText), RegexOptions.IgnoreCase | RegexOptions.Compiled);
            [Obsolete("MULTI-TARGET.")]
            private DevicesInGvl _devicesInGvl = new DevicesInGvl();

            /// <summary>
            /// Only a newly accepted device marks the store dirty and gets a default address; a
            /// rejected one changes nothing and yields false.
            /// </summary>
            public bool TryAdd(IMetaObjectStub deviceMos)
            {
                if (!_devicesInGvl.TryAdd(deviceMos))
                {
                    return false;
                }
                StoreDiagnosticVariableInstance.NeedUpdate();
                DeviceDataBase device = Configuration.FindDevice(deviceMos);
                AssignDefaultAddress(device);
                return true;
            }

            [Obsolete("MULTI-TARGET.")]
            public void Remove(IMetaObject metaObj)
            {
                _devicesInGvl.Remove(metaObj);
            }

            /// <summary>
            /// ModuleCentric yields only devices classed as modules and Default only the others;
            /// any other kind yields nothing. The result is lazy, so the saves and pruning in
            /// DevicesInGvl happen only while the caller enumerates.
            /// </summary>
            public IEnumerable<IVarDeclaration> GetVariables(IMetaObjectStub tagetStub, Protocols.Diagnostic.DiagnosticKind diagnosticKind, string gvlName)
            {
                if (diagnosticKind == Protocols.Diagnostic.DiagnosticKind.ModuleCentric)
                {
                    return _devicesInGvl.GetDiagnosticVariableToGvl(true, gvlName);
                }
                if (diagnosticKind == Protocols.Diagnostic.DiagnosticKind.Default)
                {
                    return _devicesInGvl.GetDiagnosticVariableToGvl(false, gvlName);
                }
                return Enumerable.Empty<IVarDeclaration>();
            }

            /// <summary>
            /// Offers every project object to TryAdd, which rejects non-devices and tracked
            /// devices, so repeated calls add only new devices.
            /// </summary>
            [Obsolete("MULTI-TARGET.")]
            public void LoadDevicesFromObjectMgr(int projectHandle)
            {
                var objectsHandle = AP.Deps.ObjectMgr.GetAllObjects(projectHandle);
                IEnumerable<IMetaObjectStub> dataDevices = objectsHandle.Select(
                  (id) => AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, id));

                foreach (IMetaObjectStub device in dataDevices)
                {
                    TryAdd(device);
                }
            }

            [Obsolete("MULTI-TARGET.")]
            public void LoadDevicesFromGvl(IProject project)
            {
                // Clearing first drops the previous project's devices, even when the new project
                // has no active application.
                _devicesInGvl.Clear();
                IMetaObjectStub application = Finder.GetActiveApplication(project);
                if (application == null)
                    return;
                int projectHandle = project.Handle;
                var enumerator = AP.Deps.StoreDiagnosticVariable.GetDiagnosticVariablesGvlNamesFrom(application).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    string gvlName = (string)enumerator.Current;
                    LoadIndividualGvl(projectHandle, gvlName);
                }
            }

            /// <summary>
            /// Returns quietly when the device has no data or declaration, its module-centric
            /// diagnostic GVL is missing, or it is untracked; otherwise any difference in name,
            /// address or type marks the store for update.
            /// </summary>
            [Obsolete("MULTI-TARGET.")]
            public void UpdateDeviceOnDiagnosticGvl(int projectHandle, Guid objectGuid)
            {
                DeviceDataBase device = Configuration.FindDevice(objectGuid, projectHandle);
                if (device == null)
                    return;

                IVarDeclaration deviceVarDecl = device.GetVarDeclaration();
                if (deviceVarDecl == null)
                    return;

                IMetaObjectStub objectMos = Stubber.ToStub(projectHandle, objectGuid);
                string gvlName = AP.Deps.StoreDiagnosticVariable.GetDiagnosticVariableGvlNameFrom(objectMos, Protocols.Diagnostic.DiagnosticKind.ModuleCentric);
                if (GetDiagnosticGvlObject(projectHandle, gvlName) == null)
                    return;

                // Cached values stay null until GetDiagnosticVariableToGvl has yielded this device
                // once.
                IVarDeclaration originalVarDecl = _devicesInGvl.GetVariableDeclaration(projectHandle, objectGuid);
                if (originalVarDecl == null)
                    return;

                if (originalVarDecl.Name != deviceVarDecl.Name ||
                    originalVarDecl.Address != deviceVarDecl.Address ||
                    originalVarDecl.Type != deviceVarDecl.Type)
                {
                    StoreDiagnosticVariableInstance.NeedUpdate();
                }
            }

            [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
            static private IGVLObject GetDiagnosticGvlObject(int projectHandle, string name)
            {
                return CodeBase.Gvl.GvlHelper.GetGvl(projectHandle, name);
            }

            /// <summary>
            /// Looks objects up by name and returns the first whose type carries the device object
            /// type guid, or null when none does.
            /// </summary>
            [Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
            static private IMetaObjectStub GetDevice(int projectHandle, string deviceName)
            {
                return AP.Deps.ObjectMgr.GetAllObjects(projectHandle, deviceName).Select((id) => AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, id)).
                       Where((mos) => TypeGuidAttribute.FromType(mos.ObjectType).Guid == ObjectGuids.DeviceObjectGuid).
                       FirstOrDefault();
            }

            /// <summary>
            /// Parses the GVL's declaration text: each declaration named DG_&lt;name&gt;, for
            /// example DG_Rack1 giving Rack1, is mapped back to the device object of that name.
            /// Devices go straight into DevicesInGvl, so loading neither marks the store dirty nor
            /// assigns addresses.
            /// </summary>
            [Obsolete("MULTI-TARGET.")]
            private void LoadIndividualGvl(int projectHandle, string name)
            {
                IGVLObject gvlObject = GetDiagnosticGvlObject(projectHandle, name);
                if (gvlObject == null)
                    return;

                string gvlContent = gvlObject.Interface.GetDeclarationSnippet();
                MatchCollection varDeclMatches = varDeclRegex.Matches(gvlContent);
                // The pattern becomes ^DG_(?<DeviceName>.+?)$; the anchors make the lazy group
                // take the whole rest of the name.
                string deviceNameRegexText = "DG_{0}".Replace("{0}", "(?<DeviceName>.+?)");
                var deviceNameRegex = new Regex(String.Format(CultureInfo.InvariantCulture, "^{0}$", deviceNameRegexText), RegexOptions.IgnoreCase | RegexOptions.Compiled);

                var enumerator = varDeclMatches.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Match varDeclMatch = (Match)enumerator.Current;
                    string varName = varDeclMatch.Groups["VarName"].Value;

                    Match match = deviceNameRegex.Match(varName);
                    string deviceName = match.Groups["DeviceName"].Value;
                    IMetaObjectStub device = GetDevice(projectHandle, deviceName);

                    if (device == null)
                        continue;

                    _devicesInGvl.TryAdd(device);
                }
            }
        }

        /// <summary>
        /// Holds the tracked devices in insertion order, one entry per project handle and object
        /// guid as CanAdd checks, with the last declaration values yielded for each.
        /// </summary>
        private class DevicesInGvl
        {
            private List<DeviceDiagnosticVariable> _devices =
                new List<DeviceDiagnosticVariable>();

            public bool TryAdd(IMetaObjectStub deviceMos)
            {
                if (CanAdd(deviceMos))
                {
                    DeviceDiagnosticVariable device = new DeviceDiagnosticVariable() { MetaObjectStub = deviceMos };
                    _devices.Add(device);
                    return true;
                }
                return false;
            }

            public void Remove(IMetaObject metaObj)
            {
                // Matches by object guid alone; when nothing matches, null is passed and the list
                // stays unchanged.
                _devices.Remove(_devices.Where(x => x.MetaObjectStub.ObjectGuid == metaObj.ObjectGuid).FirstOrDefault());
            }

            /// <summary>
            /// Devices whose data cannot be found are skipped but kept, devices of the other kind
            /// are skipped, and devices that lost their declaration are queued for removal.
            /// </summary>
            public IEnumerable<IVarDeclaration> GetDiagnosticVariableToGvl(bool isOnlyModules, string gvlName)
            {
                var devicesToRemove = new List<DeviceDiagnosticVariable>();
                foreach (DeviceDiagnosticVariable deviceDiagnostic in _devices)
                {
                    DeviceDataBase deviceData = Configuration.FindDevice(deviceDiagnostic.MetaObjectStub);
                    if (deviceData == null)
                        continue;

                    IVarDeclaration varDeclaration = null;

                    var cats = ((IDeviceObject)deviceData.DeviceObject).DeviceInfo.Categories;
                    // CPU devices never count as modules; other devices do when their categories
                    // descend from any listed category or mark a Profibus master.
                    bool isAModule = deviceData is ICpuDevice ? false :
                        DeviceCategories.IsDescendetCategory(cats, 41000) ||
                        DeviceCategories.IsDescendetCategory(cats, 4098) ||
                        DeviceCategories.IsDescendetCategory(cats, 48000) ||
                        DeviceCategories.IsDescendetCategory(cats, 44000) ||
                        DeviceCategories.IsDescendetCategory(cats, 45000) ||
                        DeviceCategories.IsDescendetCategory(cats, 43121) ||
                        DeviceCategories.IsDescendetCategory(cats, 43111) ||
                        ProfibusHelper.IsProfibusMaster(cats);

                    // True when the device kind matches the request: modules for module-centric
                    // lists, non-modules otherwise.
                    bool isValidVariable = (isOnlyModules  && isAModule) || (!isOnlyModules && !isAModule);

                    if (!isValidVariable)
                        continue;

                    if (deviceData == null ||
                        (varDeclaration = deviceData.GetVarDeclaration()) == null)
                    {
                        devicesToRemove.Add(deviceDiagnostic);
                        continue;
                    }

                    // When the last dotted part of the stored name differs from the declaration
                    // name, the name is rewritten under the current GVL and saved. For example,
                    // Old.DG_A with declaration DG_B in GVL Diag becomes Diag.DG_B. A null stored
                    // name or a differing prefix alone causes no rewrite.
                    string deviceDiagName = deviceData.DiagVariableName;
                    if (deviceDiagName != null &&
                        !String.Equals(deviceDiagName.Split('.').LastOrDefault(), varDeclaration.Name, StringComparison.InvariantCulture))
                    {
                        var newVarName = String.Format("{0}.{1}", gvlName, varDeclaration.Name);
                        deviceData.GetModifyableCopy();
                        deviceData.DiagVariableName = newVarName;
                        deviceData.Save();
                    }

                    // This refreshes the cache that GetVariableDeclaration reads, just before the
                    // declaration is yielded.
                    deviceDiagnostic.Name = varDeclaration.Name;
                    deviceDiagnostic.Address = varDeclaration.Address;
                    deviceDiagnostic.Type = varDeclaration.Type;
                    yield return varDeclaration;

                }
                // Pruning runs only once the caller enumerates to the end; stopping early leaves
                // queued entries in the list.
                _devices.RemoveAll(deviceDiagnostic => devicesToRemove.Contains(deviceDiagnostic));
            }

            public void Clear()
            {
                _devices.Clear();
            }

            public IVarDeclaration GetVariableDeclaration(int projectHandle, Guid objectGuid)
            {
                DeviceDiagnosticVariable deviceDiag = FindDeviceDiagnostic(projectHandle, objectGuid);
                if (deviceDiag != null)
                {
                    // Builds a new declaration from the cached values rather than the device's
                    // current ones, which is what lets UpdateDeviceOnDiagnosticGvl detect changes.
                    return new GvlVarDeclaration() { Name = deviceDiag.Name, Address = deviceDiag.Address, Type = deviceDiag.Type };
                }
                return null;
            }

            /// <summary>
            /// Accepts a device only if its data exists, it has a diagnostic declaration, and no
            /// entry with the same project handle and guid is tracked.
            /// </summary>
            private bool CanAdd(IMetaObjectStub deviceMos)
            {
                int projectHandle = deviceMos.ProjectHandle;
                Guid objectGuid = deviceMos.ObjectGuid;

                DeviceDataBase device = Configuration.FindDevice(objectGuid, projectHandle);
                if (device != null)
                {
                    bool deviceHasDiagVariable = device.GetVarDeclaration() != null;
                    bool alreadyExtistsOnDiagGvl = FindDeviceDiagnostic(projectHandle, objectGuid) != null;
                    if (deviceHasDiagVariable &&
                        !alreadyExtistsOnDiagGvl)
                    {
                        return true;
                    }
                }
                return false;
            }

            private DeviceDiagnosticVariable FindDeviceDiagnostic(int projectHandle, Guid objectGuid)
            {
                return _devices.Find(
                    deviceDiag =>
                    deviceDiag.MetaObjectStub.ProjectHandle == projectHandle &&
                    deviceDiag.MetaObjectStub.ObjectGuid == objectGuid);
            }
        }

        /// <summary>
        /// One tracked device: its stub plus the name, address and type last yielded for it.
        /// </summary>
        private class DeviceDiagnosticVariable
        {
            public IMetaObjectStub MetaObjectStub { get; set; }
            public string Name { get; set; }
            public string Address { get; set; }
            public string Type { get; set; }
        }
        #endregion
    }
}
