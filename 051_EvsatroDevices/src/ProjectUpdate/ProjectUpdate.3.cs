/*
 * Replaces the devices of an open project with other versions of their device descriptions from
 * the device repository, using the host's replace-device command one object at a time.
 * UpdateDeviceProject is the main path. It checks that the target CPU description has the
 * connectors and COM modes the project uses and asks for confirmation. It then saves connector
 * parameters and I/O bindings, replaces the selected target and the CPU, and walks the device tree
 * from the leaves up to replace the children. Last, it reconciles CPU connectors, redundancy
 * objects and disabled devices. Most replacements on that path go through the private
 * UpdateDeviceObject, which first runs the actions registered with AddBeforeUpdateDeviceAction and
 * afterwards refreshes the CPU's I/O connector parameters. Static fields shared by all methods
 * hold the wait form and its progress, the IsUpdating and IsProfibusUpdating flags, the guid of
 * the object being replaced, and a cancel flag set when UpdateProfibus returns false.
 */
#pragma warning disable SA1600 // ElementsMustBeDocumented
#pragma warning disable SA1649 // File name must match first type name

namespace Evsatro.Devices.ProjectUpdate
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using CodeBase;
    using CodeBase.Customization;
    using CodeBase.DeviceBinding;
    using CodeBase.Enuns;
    using CodeBase.Extensions;
    using CodeBase.Helper;
    using CodeBase.Objects;
    using Key;
    using Protocols.PreventModification;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.FunctionBlocks;
    using Evsatro.Devices.ModuleBindings.CPUs;
    using Evsatro.Devices.ShapeControllers.CompactPlcs;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.DiagramEditor.Plugin;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using _3S.ElreVia.ApplicationObject;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.LibManObject;
    using _3S.ElreVia.POUObject;
    using _3S.ElreVia.ProjectInfoObject;
    using _3S.ElreVia.Redundancy;
    using _3S.ElreVia.STObject;
    using _3S.ElreVia.TaskConfig;
    using _3S.ElreVia.VersionCompatibilityManager;
    using _3S.ElreVia.Core.Components;

    [TypeGuid("{2A412428-3F64-4E96-87F0-BD80A8689C7B}")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "TODO: Fix and remove thiw when possible")]
    public partial class ProjectUpdate
    {
        /// <summary>
        /// A third of the 0..100 progress scale, about 33.33. SetWaitFormProgress truncates it to
        /// an int, so SetProgress(OneThird) shows 33 and SetProgress(OneThird * 2) shows 66.
        /// </summary>
        private const double OneThird = 100.0 / 3.0;
        /// <summary>
        /// Device id compared against each child device in UpdateDeviceProject. A device whose id
        /// equals this string is skipped and keeps its current version.
        /// </summary>
        private const string EmptyId = "0000 0000";
        /// <summary>
        /// Used in two ways: as the named group in the three revision regexes, and as the
        /// sub-element name that receives the revision part of the automatic version parameter.
        /// </summary>
        private const string RevisionName = "Revision";
        private const string RedundancyConfigurationName = "Redundancy Configuration";
        /// <summary>
        /// The single progress window shared by every static method. OpenWaitForm creates it only
        /// when it is null, and CloseWaitForm sets it back to null, so at most one form is open at
        /// a time.
        /// </summary>
        private static WaitForm _waitForm;
        /// <summary>
        /// Last progress value requested. It is stored even while no form is open, so that
        /// OpenWaitForm can show it as soon as a form appears.
        /// </summary>
        private static double _currentWaitFormProgress;
        private static bool _isUpdating;
        private static bool _isProfibusUpdating;
        /// <summary>
        /// Guid of the object whose replacement is in progress. It is set just before each replace
        /// call and read from outside through GuidInUpdating.
        /// </summary>
        private static Guid _guidInUpdating;
        private static Guid _configGuid;
        /// <summary>
        /// List backing ModulesProfibus. It is only read and written through that property.
        /// </summary>
        private static List<Modules> _modules;
        /// <summary>
        /// Actions registered with AddBeforeUpdateDeviceAction. UpdateDeviceObject runs every
        /// matching entry before each replacement. This class only ever adds entries.
        /// </summary>
        private static List<BeforeUpdateDevice> _beforeUpdateDevices = new List<BeforeUpdateDevice>();
        /// <summary>
        /// Set when UpdateProfibus returns false. The child loop in UpdateDeviceProject then stops,
        /// and the whole post-replacement reconciliation phase is skipped.
        /// </summary>
        private static bool _cancelUpdate;
        /// <summary>
        /// Becomes true when the reconciliation loop meets a device whose id matches NX6010 or
        /// NX6020. It is readable through ConditionGenerateInExport.
        /// </summary>
        private static bool _conditionGenerateInExport = false;

        /// <summary>
        /// Matches versions of the form "Revision=1.05". The Revision group takes one digit, a dot
        /// and one or more digits, so for "Revision=1.05" it captures "1.05".
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private readonly Regex OldVersionFormat = new Regex("Revision=(?<Revision>[0-9]\\.[0-9]+)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Matches a dash, optional whitespace and a digit.digits revision, so for "- 2.10" it
        /// captures "2.10". GetProfibusRevision tries this pattern only when OldVersionFormat finds
        /// nothing.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private readonly Regex NewVersionFormat = new Regex("-\\s*(?<Revision>[0-9]\\.[0-9]+)", RegexOptions.IgnoreCase);

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private readonly Regex NextoVersionFormat = new Regex("Revision=(?<Revision>[0-9]\\.[0-9]\\.[0-9]\\.[0-9]+)", RegexOptions.IgnoreCase);

        #region Constructors

        public ProjectUpdate()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Set to true just before the first replacement in UpdateDeviceProject and set back to
        /// false after the reconciliation phase. It is public static, so other code can see that an
        /// update is running.
        /// </summary>
        public static bool IsUpdating
        {
            get { return _isUpdating; }
            set { _isUpdating = value; }
        }

        /// <summary>
        /// True while UpdateProfibus rebuilds a bus master, from before the old master is taken off
        /// its rack until the parameters and I/O addresses have been copied.
        /// </summary>
        public static bool IsProfibusUpdating
        {
            get { return _isProfibusUpdating; }
            set { _isProfibusUpdating = value; }
        }

        /// <summary>
        /// Exposes _guidInUpdating: the object currently being handed to the replace command.
        /// </summary>
        public static Guid GuidInUpdating
        {
            get { return _guidInUpdating; }
            set { _guidInUpdating = value; }
        }

        /// <summary>
        /// Receives the guid of each bus master once UpdateDeviceProject has replaced it.
        /// </summary>
        public static Guid ConfigGuid
        {
            get { return _configGuid; }
            set { _configGuid = value; }
        }

        /// <summary>
        /// Shared static list of Modules records. Setting it replaces the list for every caller.
        /// </summary>
        public static List<Modules> ModulesProfibus
        {
            get { return _modules; }
            set { _modules = value; }
        }

        /// <summary>
        /// Exposes _cancelUpdate. When it is true, UpdateDeviceProject skips the reconciliation
        /// phase after the child loop.
        /// </summary>
        public static bool CancelUpdate
        {
            get { return _cancelUpdate; }
            set { _cancelUpdate = value; }
        }

        /// <summary>
        /// Read-only view of _conditionGenerateInExport. Only the reconciliation loop in
        /// UpdateDeviceProject sets it.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1624:PropertySummaryDocumentationMustOmitSetAccessorWithRestrictedAccess", Justification = "TODO: Fix and remove this when possible.")]
        public static bool ConditionGenerateInExport
        {
            get { return _conditionGenerateInExport; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers an action to run before any replacement whose device type and id both match.
        /// The id is compared ordinally, so case matters. Registering the same pair twice makes the
        /// action run twice.
        /// </summary>
        public static void AddBeforeUpdateDeviceAction(int deviceType, string deviceId, BeforeUpdateDeviceAction action)
        {
            _beforeUpdateDevices.Add(new BeforeUpdateDevice() { DeviceType = deviceType, DeviceId = deviceId, Action = action });
        }

        /// <summary>
        /// Compares the CPU the project would switch to with the project's current CPU, and returns
        /// whether the update may go on. It collects COM modes the new CPU lacks and COM/NET
        /// connectors it lacks. If nothing is missing it returns true without asking. Otherwise it
        /// builds one message and, in UI mode, returns whether the user answered Yes.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "TODO: Fix and remove this when possiible.")]
        public static bool CheckCpuUpdateRestrictions(string nextCpuDeviceId, string nextCpuVersion, bool isNoUICommand = false)
        {
            // Keeps every entry of DeviceBuilder.DeviceList that is an ICpuBase whose TargetId
            // equals nextCpuDeviceId ordinally.
            var allNextCpuInProjectCpu = from a in DeviceBuilder.DeviceList.Select(device => new { device, cpuModule = device as ICpuBase })
                                         where a.cpuModule != null && string.Equals(a.cpuModule.TargetId, nextCpuDeviceId, StringComparison.Ordinal)
                                         select a.cpuModule;

            // For each of those CPUs, GetDeviceById yields descriptions for its DeviceId. Only
            // descriptions whose version string equals nextCpuVersion exactly are kept, and the
            // first of them is taken as the description of the new CPU.
            var firstNextCpu = allNextCpuInProjectCpu?.SelectMany(
                cpuModule => Evsatro.Devices.Configurations.Helpers.DeviceHelper.GetDeviceById(cpuModule.DeviceId),
                (cpuModule, cpuDevDesc) => new { cpuModule, cpuDevDesc }).Where(a => a.cpuDevDesc.DeviceIdentification.Version == nextCpuVersion)?.Select(a => a.cpuDevDesc);

            Dictionary<string, List<string>> newWayComRestrictions = new Dictionary<string, List<string>>();
            List<string> newWayNet1Restrictions = new List<string>();
            List<string> newWayNet2Restrictions = new List<string>();
            // When no matching description is found, the three restriction collections stay empty,
            // nothing is reported and the method returns true.
            if (firstNextCpu != null && firstNextCpu.Count() > 0)
            {
                IDeviceDescription newDD = firstNextCpu.First();
                newWayComRestrictions = GetComRestrictions(newDD);
                // NET connectors of module type 60000 are compared with connectorAlwaysExist true,
                // and module type 60005 with false. The flag changes what happens when the new CPU
                // has none of that type; see GetConnectorRestrictions.
                newWayNet1Restrictions = GetConnectorRestrictions(newDD, 60000, true);
                newWayNet2Restrictions = GetConnectorRestrictions(newDD, 60005, false);
            }

            // Set when any connector, as opposed to a single COM mode, is missing. It adds the
            // extra missing-connector note to the message.
            var isConnectorRestriction = false;

            StringBuilder newWayComRestrictionsToString = new StringBuilder();
            if (newWayComRestrictions.Count > 0)
            {
                foreach (var newWayRestriction in newWayComRestrictions.Keys)
                {
                    // GetComRestrictions uses a non-empty list for modes the new CPU's COM port
                    // lacks, and an empty list for a COM port the new CPU does not have at all.
                    // For example, {"COM 1": ["X"]} gives a mode line, and {"COM 2": []} gives a
                    // connector line.
                    if (newWayComRestrictions[newWayRestriction].Count > 0)
                    {
                        newWayComRestrictionsToString.AppendLine(string.Format(CultureInfo.InvariantCulture, Strings.ProjectUpdate_ComConfigMissing, newWayRestriction, string.Join(" / ", newWayComRestrictions[newWayRestriction])));
                    }
                    else
                    {
                        newWayComRestrictionsToString.AppendLine(string.Format(CultureInfo.InvariantCulture, Strings.ProjectUpdate_ConnectorMissing, newWayRestriction));
                        isConnectorRestriction = true;
                    }
                }
            }

            StringBuilder newWayNet1RestrictionsToString = new StringBuilder();
            if (newWayNet1Restrictions.Count > 0)
            {
                foreach (var newWayNet1 in newWayNet1Restrictions)
                {
                    newWayNet1RestrictionsToString.AppendLine(string.Format(CultureInfo.InvariantCulture, Strings.ProjectUpdate_ConnectorMissing, newWayNet1));
                    isConnectorRestriction = true;
                }
            }

            StringBuilder newWayNet2RestrictionsToString = new StringBuilder();
            if (newWayNet2Restrictions.Count > 0)
            {
                foreach (var newWayNet2 in newWayNet2Restrictions)
                {
                    newWayNet2RestrictionsToString.AppendLine(string.Format(CultureInfo.InvariantCulture, Strings.ProjectUpdate_ConnectorMissing, newWayNet2));
                    isConnectorRestriction = true;
                }
            }

            // The message is built only if at least one line was collected, in the order COM, then
            // 60000 connectors, then 60005 connectors.
            if (newWayComRestrictionsToString.Length > 0 || newWayNet1RestrictionsToString.Length > 0 || newWayNet2RestrictionsToString.Length > 0)
            {
                StringBuilder sbMessageNextCpuHasMissingItems = new StringBuilder();
                sbMessageNextCpuHasMissingItems.AppendLine(Strings.ProjectUpdate_UpdateRestrictionsTopMessage);
                sbMessageNextCpuHasMissingItems.AppendLine();
                sbMessageNextCpuHasMissingItems.Append(newWayComRestrictionsToString);
                sbMessageNextCpuHasMissingItems.Append(newWayNet1RestrictionsToString);
                sbMessageNextCpuHasMissingItems.Append(newWayNet2RestrictionsToString);

                // The missing-connector note is added only once, however many connectors are
                // missing.
                if (isConnectorRestriction)
                {
                    sbMessageNextCpuHasMissingItems.AppendLine();
                    sbMessageNextCpuHasMissingItems.AppendLine(Strings.ProjectUpdate_UpdateRestrictionsMissingConn);
                }

                sbMessageNextCpuHasMissingItems.AppendLine();
                sbMessageNextCpuHasMissingItems.AppendLine(Strings.ProjectUpdate_UpdateRestrictionsQuestion);

                // In this branch isNoUICommand is true, so the method returns true: restrictions
                // never stop a command run without UI.
                if (isNoUICommand)
                {
                    return isNoUICommand; // if bool is true, continue to update, otherwise Cancel
                }
                else
                {
                    return (VeltebexMessageBox.ShowQuestion(sbMessageNextCpuHasMissingItems.ToString(), Strings.ProjectUpdate_Description, MessageBoxButtons.YesNo) == DialogResult.Yes);
                }
            }
            else
            {
                // Nothing is missing in the new CPU, so no question is shown.
                return true;
            }
        }

        /// <summary>
        /// Reads the "Project Profile" value from the project info object. A name that is empty or
        /// is not a key of Oem.Profiles.Profiles falls back to Oem.Profiles.FreeProfile.
        /// </summary>
        public static string GetCurrentProfile(int projectHandle)
        {
            var profileName = ((IProjectInfoObject)SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, CodesysGuids.ProjectInfoObjectGuid).Object).GetValue("Project Profile").ToString();
            if (!string.IsNullOrEmpty(profileName) && Oem.Profiles.Profiles.ContainsKey(profileName))
            {
                return profileName;
            }

            return Oem.Profiles.FreeProfile;
        }

        /// <summary>
        /// Writes newProfileName into the "Project Profile" value of the project info object.
        /// </summary>
        public static void UpdateProjectInfoObject(int projectHandle, string newProfileName)
        {
            IProjectInfoObject projectInfo = null;
            try
            {
                projectInfo = (IProjectInfoObject)SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, CodesysGuids.ProjectInfoObjectGuid).Object;
                projectInfo.PutValue("Project Profile", newProfileName);
            }
            finally
            {
                // Done in finally so that the copy taken for modification is handed back even when
                // PutValue throws. If GetObjectToModify itself fails, projectInfo is still null
                // and nothing is handed back.
                if (projectInfo != null)
                {
                    SystemInstances.ObjectMgr.SetObject(projectInfo.MetaObject, true);
                }
            }
        }

        /// <summary>
        /// Stores the profile name in parameter 2147605047 on every CPU connector with ConnectorId
        /// 3. The parameter is created as a std:STRING when it is missing. The value is wrapped in
        /// single quotes, so a profile named P is stored as 'P'. The device object is then fetched
        /// for modification and written back.
        /// </summary>
        public static void UpdateCpuForNewProfile(int projectHandle, string newProfileName)
        {
            foreach (IConnector connector in CoDeSysDeviceHelper.GetCpuDevice(projectHandle).Connectors)
            {
                if (connector.ConnectorId == 3)
                {
                    // The parameter is added only once. On later calls only its value is
                    // overwritten.
                    if (!connector.HostParameterSet.Contains(2147605047L))
                    {
                        connector.HostParameterSet.AddParameter(2147605047L, "CurrentProjectProfileParameter", AccessRight.Read, AccessRight.ReadWrite, ChannelType.None, string.Format(CultureInfo.InvariantCulture, "std:STRING"));
                    }

                    ((IDataElement)connector.HostParameterSet.GetParameter(2147605047)).Value = string.Format(CultureInfo.InvariantCulture, "'{0}'", newProfileName);

                    // The device that owns the connector is re-fetched for modification and passed
                    // to SetObject so that the changed parameter set is written back.
                    IMetaObject device = SystemInstances.ObjectMgr.GetObjectToModify(connector.GetDeviceObject().MetaObject);
                    SystemInstances.ObjectMgr.SetObject(device, true);
                }
            }
        }

        /// <summary>
        /// Applies the project's profile to two boolean device parameters and to the Configuration
        /// task, then calls UpdateBootApplicationSettings. Nothing happens if no project has the
        /// given handle.
        /// </summary>
        public static void UpdateMachineProfile(int projectHandle)
        {
            IProject projectByHandle = SystemInstances.Engine.Projects.GetProjectByHandle(projectHandle);

            // If the handle has no project, the method returns before any editor is created, so
            // the finally block has nothing to save.
            if (projectByHandle == null)
            {
                return;
            }

            DeviceEditor isaxDeviceEditor = null;
            DeviceEditor offlineDeviceEditor = null;

            try
            {
                string profileName = ((IProjectInfoObject)SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, CodesysGuids.ProjectInfoObjectGuid).Object).GetValue("Project Profile").ToString();
                bool isMachineProfile = Oem.Profiles.MachineProfiles.Contains(profileName);

                var metaObjectCpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle).MetaObject;
                var cpuData = (ICpuDevice)Evsatro.Devices.DeviceData.Configuration.FindDevice(metaObjectCpu);
                isaxDeviceEditor = new DeviceEditor(metaObjectCpu);
                // Sets parameter 2147605043 on the CPU connector whose module type equals
                // cpuData.CPUConnectorModuleType. The value comes from Oem.GetCompleteAccess for
                // the profile.
                SetBooleanParameterValue(
                    Oem.GetCompleteAccess(profileName),
                    isaxDeviceEditor,
                    c => c.ModuleType == cpuData.CPUConnectorModuleType,
                    2147605043);

                // This second editor opens the CPU's parent object, not the CPU. Parameter
                // 2147483652 on its connector of module type 40064 with the given interface name
                // is set true only for machine profiles.
                offlineDeviceEditor = new DeviceEditor(metaObjectCpu.ProjectHandle, metaObjectCpu.ParentObjectGuid);
                SetBooleanParameterValue(
                    isMachineProfile,
                    offlineDeviceEditor,
                    c => c.ModuleType == 40064 && c.Interface == "Nexto.MII",
                    2147483652);

                // Machine profiles remove the Configuration task, and all other profiles create it
                // if it is missing.
                UpdateConfigurationTask(projectByHandle, !isMachineProfile);
                UpdateBootApplicationSettings(projectByHandle);
            }
            finally
            {
                // Both editors are saved in finally, so any change already made is stored even
                // when a later step throws.
                if (isaxDeviceEditor != null)
                {
                    isaxDeviceEditor.Save(true);
                }

                if (offlineDeviceEditor != null)
                {
                    offlineDeviceEditor.Save(true);
                }
            }
        }

        /// <summary>
        /// Runs the replace-device command directly with the handle, type, id, version and object
        /// guid. It does not go through UpdateDeviceObject, so no before-update actions, safety
        /// checks or connector refresh take place.
        /// </summary>
        public void UpdateNonNextoDeviceObject(int projectHandle, Guid objectGuid, int deviceType, string deviceId, string version)
        {
            string[] parameters = new string[] { projectHandle.ToString(CultureInfo.InvariantCulture), deviceType.ToString(CultureInfo.InvariantCulture), deviceId, version, objectGuid.ToString() };
            ((ICommandManager2)SystemInstances.Engine.CommandManager).ExecuteCommand(CodesysGuids.OriginalReplaceDeviceCommandGuid, parameters);
        }

        /// <summary>
        /// Replaces the device with the newest repository description that has the same type and
        /// id. It does nothing when no such description exists.
        /// </summary>
        public void UpdateNonNextoDeviceObjectToNewestVersion(IDeviceObject deviceObject)
        {
            var lastVersionDevDesc = CoDeSysDeviceHelper.GetNewestDeviceDescription(deviceObject.DeviceIdentification.Type, deviceObject.DeviceIdentification.Id);

            if (lastVersionDevDesc != null)
            {
                int type = lastVersionDevDesc.DeviceIdentification.Type;
                string id = lastVersionDevDesc.DeviceIdentification.Id;
                string version = lastVersionDevDesc.DeviceIdentification.Version;
                IMetaObject metaObject = deviceObject.MetaObject;

                UpdateNonNextoDeviceObject(metaObject.ProjectHandle, metaObject.ObjectGuid, type, id, version);
            }
        }

        /// <summary>
        /// Replaces the given object with device type 4096 and the given id and version. It then
        /// moves every device below the PLC's target device, leaves first, to the newest
        /// description with its own type and id.
        /// </summary>
        public void UpdateNonNextoDeviceProject(Guid objectGuid, int deviceType, string deviceId, string version, IProject project)
        {
            IDeviceObject plcDevice = CodeBase.DeviceHelper.GetPlcDevice(project.Handle);
            var cpuDevice = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, plcDevice.MetaObject.ObjectGuid);

            _guidInUpdating = objectGuid;
            // The type passed here is the fixed value 4096.
            UpdateNonNextoDeviceObject(project.Handle, objectGuid, 4096, deviceId, version);
            // Post-order walk: children are yielded before their parent, and the target device
            // itself comes last.
            foreach (IMetaObjectStub childStub in GetAllObjectsAsStubFromLeavesToGivenRoot(cpuDevice.ProjectHandle, cpuDevice.ObjectGuid))
            {
                var metaObject = (IMetaObject)childStub;
                if (metaObject == null)
                {
                    continue;
                }

                // An object with no parent guid is a top-level object and is left unchanged.
                if (metaObject.ParentObjectGuid.Equals(Guid.Empty))
                {
                    continue;
                }

                var metaObjectStub = metaObject;
                var device = CoDeSysDeviceHelper.GetDevice(project.Handle, metaObjectStub.ObjectGuid);

                // Non-devices are skipped, and so are objects identified as modules. Modules are
                // not replaced on their own here.
                if (device == null || device.DeviceIdentification is IModuleIdentification)
                {
                    continue;
                }

                _guidInUpdating = device.MetaObject.ObjectGuid;
                UpdateNonNextoDeviceObjectToNewestVersion(device);
            }
        }

        /// <summary>
        /// Main update path: replaces the selected target with deviceType/deviceId/version, then
        /// brings the CPU, the redundant CPU, the bus masters and the child devices to matching
        /// descriptions, and reconciles parameters. The order matters. Restriction checks and
        /// confirmation come before anything is removed. Connector parameters and I/O bindings are
        /// read before any replacement, so they can be copied back afterwards. Reconciliation runs
        /// only if no Profibus update failed.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1001:CommasMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "TODO: Fix and remove this when possiible.")]
        public void UpdateDeviceProject(Guid objectUpdating, int deviceType, string deviceId, string version, IProject project, SoftwareVersion projectCreatedInVersion, bool isNoUICommand = false)
        {
            var cpu = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);

            var isRedundant = RedundancyHelper.GetRedundancyInfo(project.Handle);

            // The version compatibility manager is switched to Latest and checked on the primary
            // project. The null-conditional calls skip both steps if that service is not
            // registered.
            var compatibility = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IVersionCompatibilityManager4>();
            compatibility?.SetVersionSelectionMode(VersionSelectionMode.Latest);
            compatibility?.CheckVersioning(SystemInstances.Engine.Projects.PrimaryProject.Handle);

            // Both checks come before the redundancy export and library removal below, so
            // declining returns before either is removed.
            if (!CheckCpuUpdateRestrictions(deviceId, version, isNoUICommand))
            {
                return;
            }

            if (!isNoUICommand && !ShowConfirmationMessage())
            {
                return;
            }

            // Removing VDM
            var libManObject = SystemInstances.ObjectMgr.GetDescendants(project.Handle, project.ActiveApplication, false).OfType<ILibManObject7>().FirstOrDefault();

            // Only the first library whose name starts with "NetVarUdp," is removed from the
            // active application's library manager. A project without a library manager skips this
            // step.
            if (libManObject != null)
            {
                // The prefix test is ordinal and case-sensitive.
                var libVdm = libManObject.Cast<ILibManItem>().Where(lib => lib.Name.StartsWith("NetVarUdp,", StringComparison.Ordinal)).FirstOrDefault();

                if (libVdm != null)
                {
                    libManObject.Remove(libVdm.Id);
                }
            }

            // Runs for every update, whatever the redundancy mode.
            ExecuteAllVFInitLanguageModelProvider.RemoveVFInitPouAndGvl(project.Handle);

            // Only when redundancy is Disable: each redundancy configuration object is exported
            // and then removed. The import near the end of the method runs under the same
            // condition.
            if (isRedundant == RedundancyInfoEnum.Disable)
            {
                var foundIds = SystemInstances.ObjectMgr.GetAllObjects(project.Handle, RedundancyHelper.RedundancyConfigurationObjectName);
                foreach (Guid guid in foundIds)
                {
                    IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, guid);
                    if (metaObject == null || !SystemInstances.ObjectMgr.ExistsObject(project.Handle, metaObject.ObjectGuid))
                    {
                        continue;
                    }

                    // An object that could not be exported is kept.
                    if (UpdateRedundancyConfiguration.ExportRedundancyConfiguration(metaObject))
                    {
                        SystemInstances.ObjectMgr.RemoveObject(project.Handle, metaObject.ObjectGuid);
                    }
                }
            }

            // Reads the I/O-mapping bindings of the CPU's sub-objects before any replacement.
            // UpdateData re-applies them later to the I/O connectors of the listed devices.
            var updater = new MigrationIoMapping();
            updater.ReadData(project.Handle, cpu.MetaObject.SubObjectGuids);

            IParameterSet cpuCom1 = null;
            IParameterSet cpuCom2 = null;
            IParameterSet cpuNet1 = null;
            IParameterSet cpuNet2 = null;
            IParameterSet cpuNet3 = null;
            IParameterSet cpuNet4 = null;
            IParameterSet cpuNet5 = null;
            IParameterSet cpuNet6 = null;
            IParameterSet cpuIo = null;

            // Captures each CPU explicit connector's host parameter set by visible name before
            // replacement. After the child loop meets an explicit connector object, these saved
            // values are written back into the connectors with the same names.
            foreach (var connector in ParameterHelper.GetExplicitConnectors(cpu))
            {
                switch (connector.VisibleInterfaceName)
                {
                    case "COM 1": cpuCom1 = connector.HostParameterSet; break;
                    case "COM 2": cpuCom2 = connector.HostParameterSet; break;
                    case "NET 1": cpuNet1 = connector.HostParameterSet; break;
                    case "NET 2": cpuNet2 = connector.HostParameterSet; break;
                    case "NET 3": cpuNet3 = connector.HostParameterSet; break;
                    case "NET 4": cpuNet4 = connector.HostParameterSet; break;
                    case "NET 5": cpuNet5 = connector.HostParameterSet; break;
                    case "NET 6": cpuNet6 = connector.HostParameterSet; break;
                    case "Integrated I/O":
                    case "I/O and Fast I/O":
                        cpuIo = connector.HostParameterSet;
                        break;
                }
            }

            // Opens the progress form. The stored progress is shown at once, even if it is left
            // over from an earlier run.
            OpenWaitForm();

            IsUpdating = true;

            // I am updating the target selected
            _guidInUpdating = objectUpdating;

            // The selected target is replaced first, with no module id.
            UpdateDeviceObject(project.Handle, objectUpdating, deviceType, deviceId, null, version);

            SetProgress(OneThird);

            bool updatingFromOldVersion = cpu.DeviceIdentification.Version == "1.0.0.2";

            // Now I update the CPU Device from the Site.
            UpdateCPU(objectUpdating, version, project.Handle, cpu);

            // SetProgress sets an absolute value, so this leaves the bar at 33 again rather than
            // advancing it.
            SetProgress(OneThird);

            // The current CPU is marked as primary before the redundant CPU is looked up.
            // UpdateCpuRedundant picks the first CPU that is not primary.
            RedundancyHelper.SetPrimaryCpu(project.Handle, cpu.MetaObject.ObjectGuid);
            if (isRedundant == RedundancyInfoEnum.Enable)
            {
                var cpuMaster = ParameterHelper.GetMasterToolConnector(cpu);

                if (cpuMaster != null)
                {
                    var cpuEditor = new DeviceEditor(cpu.MetaObject);
                    // Only for Enable: parameter 2231369739 on the master tool connector is set to
                    // the string "True" and saved before the second CPU is updated.
                    cpuEditor[cpuMaster.ConnectorId, 2231369739, null, true] = true.ToString();
                    cpuEditor.Save(true);
                }

                UpdateCpuRedundant(project.Handle);
            }

            // Root of the child walk: the target device of the CPU object.
            var modbusTargetGuid = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, cpu.MetaObject.ObjectGuid);

            // Second I need to update the Childreen Devices
            foreach (var childStub in GetAllObjectsAsStubFromLeavesToGivenRoot(modbusTargetGuid.ProjectHandle, modbusTargetGuid.ObjectGuid))
            {
                // The cast assumes every yielded stub is also an IMetaObject. A null stub from a
                // missing root is skipped.
                var metaObject = (IMetaObject)childStub;
                if (metaObject == null)
                {
                    continue;
                }

                var device = CoDeSysDeviceHelper.GetDevice(project.Handle, metaObject.ObjectGuid);

                // Objects that are not devices get special handling only when they are explicit
                // connectors. All other non-devices are skipped.
                if (device == null)
                {
                    if (metaObject.Object is IExplicitConnector)
                    {
                        // Each explicit connector object met starts a pass over all of the CPU's
                        // explicit connectors. Each connector is matched to its saved set by
                        // visible name, and a name whose set was not captured is left as it is.
                        foreach (IExplicitConnector explicitCon in ParameterHelper.GetExplicitConnectors(cpu))
                        {
                            switch (explicitCon.VisibleInterfaceName)
                            {
                                case "COM 1":
                                    if (cpuCom1 == null)
                                    {
                                        break;
                                    }

                                    CommonCode.ReplaceValuesOfAllParameters(explicitCon.HostParameterSet, cpuCom1);
                                    break;
                                case "COM 2":
                                    if (cpuCom2 == null)
                                    {
                                        break;
                                    }

                                    CommonCode.ReplaceValuesOfAllParameters(explicitCon.HostParameterSet, cpuCom2);
                                    break;
                                case "NET 1":
                                    if (cpuNet1 == null)
                                    {
                                        break;
                                    }

                                    CommonCode.ReplaceValuesOfAllParameters(explicitCon.HostParameterSet, cpuNet1);
                                    break;
                                case "NET 2":
                                    if (cpuNet2 == null)
                                    {
                                        break;
                                    }

                                    CommonCode.ReplaceValuesOfAllParameters(explicitCon.HostParameterSet, cpuNet2);
                                    break;
                                case "NET 3":
                                    if (cpuNet3 == null)
                                    {
                                        break;
                                    }

                                    CommonCode.ReplaceValuesOfAllParameters(explicitCon.HostParameterSet, cpuNet3);
                                    break;
                                case "NET 4":
                                    if (cpuNet4 == null)
                                    {
                                        break;
                                    }

                                    CommonCode.ReplaceValuesOfAllParameters(explicitCon.HostParameterSet, cpuNet4);
                                    break;
                                case "NET 5":
                                    if (cpuNet5 == null)
                                    {
                                        break;
                                    }

                                    CommonCode.ReplaceValuesOfAllParameters(explicitCon.HostParameterSet, cpuNet5);
                                    break;
                                case "NET 6":
                                    if (cpuNet6 == null)
                                    {
                                        break;
                                    }

                                    CommonCode.ReplaceValuesOfAllParameters(explicitCon.HostParameterSet, cpuNet6);
                                    break;
                                case "Integrated I/O":
                                case "I/O and Fast I/O":
                                    if (cpuIo == null)
                                    {
                                        break;
                                    }

                                    // For the I/O connectors only these twelve parameter ids are
                                    // copied. The other parameters keep the values of the new
                                    // description.
                                    var ioParams = new long[] { 2147483648, 2147483904, 2147484160, 2147484416, 2147484672, 2147484928, 2147485184, 2147485440, 2147485568, 2147485696, 2147485824, 2147485952 };
                                    CommonCode.ReplaceValuesOfAllParameters(explicitCon.HostParameterSet, cpuIo, ioParams);
                                    break;
                            }
                        }
                    }

                    continue;
                }

                // A bus master is recognised by its data object in the configuration model, not by
                // its device category.
                bool isBusMaster = Evsatro.Devices.DeviceData.Configuration.FindDevice(device.MetaObject) is BaseBusMasterData;
                bool isCpu = DeviceCategories.HasCategory(device.DeviceInfo.Categories, 43000);

                // Bus masters are replaced with the newest repository description that has the same
                // id, and then skipped by the generic path below.
                if (isBusMaster)
                {
                    // The newest description is looked up first. The repository is then scanned
                    // for a description with the same id, the newest description's type and the
                    // same version string.
                    var newestBusMaster = CoDeSysDeviceHelper.GetNewestDeviceDescription(device.DeviceIdentification.Type, device.DeviceIdentification.Id);
                    foreach (IDeviceDescription dd in ComponentManager.Singleton.InstanceFactory.GetSystemInstance<_3S.ElreVia.DeviceObject.IDeviceRepository>().GetAllDevices())
                    {
                        // The first matching description wins and the loop stops. If
                        // newestBusMaster is null, nothing matches and the bus master keeps its
                        // version.
                        if (newestBusMaster != null && dd.DeviceIdentification.Id == device.DeviceIdentification.Id && dd.DeviceIdentification.Type == newestBusMaster.DeviceIdentification.Type && dd.DeviceIdentification.Version == newestBusMaster.DeviceIdentification.Version)
                        {
                            _guidInUpdating = metaObject.ObjectGuid;
                            UpdateDeviceObject(project.Handle, metaObject.ObjectGuid, dd.DeviceIdentification.Type, dd.DeviceIdentification.Id, null, dd.DeviceIdentification.Version);
                            ConfigGuid = metaObject.ObjectGuid;
                            SetProgress(OneThird);
                            break;
                        }
                    }

                    // Bus masters always continue here, whether or not one was replaced, so the
                    // generic path below never sees them.
                    continue;
                }

                // Skipped: devices with the updated target's id, devices with EmptyId, and
                // CPU-category devices (43000). The CPU was already handled by UpdateCPU and
                // UpdateCpuRedundant.
                if (device.DeviceIdentification.Id == deviceId || device.DeviceIdentification.Id == EmptyId || isBusMaster || isCpu)
                {
                    continue;
                }

                // Candidates are filtered by the device's first category only. Categories[0]
                // assumes the device has at least one category.
                IDeviceCatalogueFilter filter = new VeltebexDeviceFilter(device.DeviceInfo.Categories[0]);
                var deviceDescriptions = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<_3S.ElreVia.DeviceObject.IDeviceRepository>().GetAllDevices();

                // With the Oem flag set, parameter 2147483670 is removed from every connector of a
                // type-40065 device, before looking for a newer description.
                if (Oem.Configurations.RemoveDiagnosticVariableParameter && device.DeviceIdentification.Type == 40065)
                {
                    foreach (IConnector connector in device.Connectors)
                    {
                        if (connector.HostParameterSet.Contains(2147483670))
                        {
                            connector.HostParameterSet.RemoveParameter(2147483670);
                        }
                    }
                }

                // Each newer match overwrites the last one, so the result is the last description,
                // in repository order, whose version is higher than the current one. It is not
                // necessarily the highest version.
                IDeviceDescription newerDevDesc = null;
                foreach (IDeviceDescription dd in deviceDescriptions)
                {
                    if (filter.Match(dd) && !ProfibusHelper.IsProfibusGenericModule(device) && dd.DeviceIdentification.Id == device.DeviceIdentification.Id)
                    {
                        Version currentVersion;
                        Version availableVersion;
                        // Profibus slaves and modules compare only the revision parsed by
                        // GetProfibusRevision. For example, "Revision=1.05" against
                        // "Revision=1.10" compares 1.5 with 1.10, and 1.10 wins.
                        if (ProfibusHelper.IsProfibusSlave(device.DeviceInfo.Categories) || ProfibusHelper.IsProfibusModule(device.DeviceInfo.Categories))
                        {
                            currentVersion = GetProfibusRevision(device.DeviceIdentification);
                            availableVersion = GetProfibusRevision(dd.DeviceIdentification);
                        }
                        else
                        {
                            // Other devices parse the whole version string with System.Version. If
                            // either side does not parse, both become null and this candidate is
                            // ignored.
                            try
                            {
                                currentVersion = new Version(device.DeviceIdentification.Version);
                                availableVersion = new Version(dd.DeviceIdentification.Version);
                            }
                            catch
                            {
                                currentVersion = null;
                                availableVersion = null;
                            }
                        }

                        // The test is strictly greater: a description with an equal version never
                        // becomes newerDevDesc.
                        if (availableVersion != null && currentVersion != null && availableVersion > currentVersion)
                        {
                            newerDevDesc = dd;
                        }
                    }
                }

                // Devices with no newer description are skipped. So are devices whose version
                // string equals the candidate's, unless they are Modbus devices.
                if (newerDevDesc == null || (device.DeviceIdentification.Version == newerDevDesc.DeviceIdentification.Version && !ModbusHelper.IsModbus(device)))
                {
                    continue;
                }

                // Profibus devices are handed to UpdateProfibus and do not reach the generic
                // replacement below. If it returns false, the whole child loop stops.
                if (ProfibusHelper.IsProfibus(device.DeviceInfo.Categories))
                {
                    if (UpdateProfibus(project.Handle, device, newerDevDesc))
                    {
                        continue;
                    }

                    // Stops the walk for all remaining devices and turns off the reconciliation
                    // phase.
                    _cancelUpdate = true;
                    break;
                }

                // Module-identified devices are not replaced by themselves. They are replaced as
                // children or grandchildren of their parent device below.
                if (device.DeviceIdentification is IModuleIdentification)
                {
                    continue;
                }

                _guidInUpdating = device.MetaObject.ObjectGuid;

                // Before replacement, parameter 10 of every grandchild connector is saved under
                // the grandchild's object name. Grandchildren with the same name share one key, so
                // later entries also apply to them.
                var savedValues = new List<KeyValuePair<string, string>>();
                foreach (Guid childGuid in device.MetaObject.SubObjectGuids)
                {
                    var child = CoDeSysDeviceHelper.GetDevice(project.Handle, childGuid);
                    if (child == null)
                    {
                        continue;
                    }

                    foreach (Guid grandChildGuid in child.MetaObject.SubObjectGuids)
                    {
                        var grandChild = CoDeSysDeviceHelper.GetDevice(project.Handle, grandChildGuid);
                        // A sub-object that is not a device makes GetDevice return null and is
                        // skipped, like child.
                        if (grandChild == null)
                        {
                            continue;
                        }

                        foreach (IConnector connector in grandChild.Connectors)
                        {
                            var parameter = ParameterHelper.GetConnectorParameter(10, connector);
                            if (parameter != null)
                            {
                                savedValues.Add(new KeyValuePair<string, string>(grandChild.MetaObject.Name, ((IDataElement)parameter).Value));
                            }
                        }
                    }
                }

                // Replaces the device itself with the newer description.
                UpdateDeviceObject(project.Handle, device.MetaObject.ObjectGuid, newerDevDesc.DeviceIdentification.Type, newerDevDesc.DeviceIdentification.Id, null, newerDevDesc.DeviceIdentification.Version);
                // Called on every replaced device, with the device's guid.
                CoDeSysDeviceHelper.SetAlwaysUpdateVariablesForCYTATRO(project.Handle, device.MetaObject.ObjectGuid);
                SetProgress(OneThird);

                foreach (Guid childGuid in device.MetaObject.SubObjectGuids)
                {
                    var child = CoDeSysDeviceHelper.GetDevice(project.Handle, childGuid);
                    if (child == null)
                    {
                        continue;
                    }

                    var childModuleIdentification = child.DeviceIdentification as IModuleIdentification;
                    _guidInUpdating = child.MetaObject.ObjectGuid;
                    // Each child keeps its own type, id and module id, and gets the parent's new
                    // version string. The module id is passed only for module identifications.
                    UpdateDeviceObject(project.Handle, child.MetaObject.ObjectGuid, child.DeviceIdentification.Type, child.DeviceIdentification.Id, childModuleIdentification != null ? childModuleIdentification.ModuleId.ToString() : null, newerDevDesc.DeviceIdentification.Version);
                    SetProgress(OneThird * 2);

                    foreach (Guid grandChildGuid in child.MetaObject.SubObjectGuids)
                    {
                        var grandChild = CoDeSysDeviceHelper.GetDevice(project.Handle, grandChildGuid);
                        if (grandChild == null)
                        {
                            continue;
                        }

                        var grandChildModuleIdentification = grandChild.DeviceIdentification as IModuleIdentification;
                        _guidInUpdating = grandChild.MetaObject.ObjectGuid;
                        UpdateDeviceObject(project.Handle, grandChild.MetaObject.ObjectGuid, grandChild.DeviceIdentification.Type, grandChild.DeviceIdentification.Id, grandChildModuleIdentification != null ? grandChildModuleIdentification.ModuleId.ToString() : null, newerDevDesc.DeviceIdentification.Version);

                        // The grandchild is re-fetched for modification after its replacement, so
                        // the saved values go into the new parameter objects.
                        var grandChildMetaObject = SystemInstances.ObjectMgr.GetObjectToModify(project.Handle, grandChild.MetaObject.ObjectGuid);
                        foreach (IConnector connector in (grandChildMetaObject.Object as IDeviceObject).Connectors)
                        {
                            var parameter = ParameterHelper.GetConnectorParameter(10, connector);
                            if (parameter == null)
                            {
                                continue;
                            }

                            // Every saved entry whose key equals this grandchild's name is applied
                            // in turn, so with duplicate names the last saved value is the one
                            // that stays.
                            foreach (var savedValue in savedValues)
                            {
                                if (grandChild.MetaObject.Name == savedValue.Key)
                                {
                                    ((IDataElement)parameter).Value = savedValue.Value;
                                }
                            }
                        }

                        // The write-back happens once per grandchild, after all its connectors are
                        // restored.
                        SystemInstances.ObjectMgr.SetObject(grandChildMetaObject, true);
                        SetProgress(OneThird);
                    }
                }
            }

            // Sixth Update all CPU From the same version
            if (!_cancelUpdate)
            {
                // Only when redundancy is Disable: the CPU is re-read, because the replacements
                // have changed the object behind the old reference.
                if (isRedundant == RedundancyInfoEnum.Disable)
                {
                    cpu = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);

                    var cpumetaObjEditor = new Editor(cpu.MetaObject);

                    var masterToolConnector = ParameterHelper.GetMasterToolConnector(cpu);

                    // Parameter 2231369733 on the master tool connector is set to "True" when it
                    // exists.
                    var autoConfigParam = masterToolConnector.HostParameterSet.GetParameter(2231369733);
                    if (autoConfigParam != null)
                    {
                        ParameterHelper.SetParameter(true.ToString(), cpumetaObjEditor, autoConfigParam);
                    }

                    var automaticVersionParam = masterToolConnector.HostParameterSet.GetParameter(2231369741);
                    if (automaticVersionParam != null)
                    {
                        ParameterHelper.SetParameter(SoftwareInformation.CurrentVersion.Version.Major.ToString(CultureInfo.InvariantCulture), cpumetaObjEditor, automaticVersionParam, "Major");
                        ParameterHelper.SetParameter(SoftwareInformation.CurrentVersion.Version.Minor.ToString(CultureInfo.InvariantCulture), cpumetaObjEditor, automaticVersionParam, "Minor");
                        ParameterHelper.SetParameter(SoftwareInformation.CurrentVersion.Version.Build.ToString(CultureInfo.InvariantCulture), cpumetaObjEditor, automaticVersionParam, "Build");
                        ParameterHelper.SetParameter(SoftwareInformation.CurrentVersion.Version.Revision.ToString(CultureInfo.InvariantCulture), cpumetaObjEditor, automaticVersionParam, RevisionName);
                    }

                    cpumetaObjEditor.Save(true);

                    // The CPU is fetched again for modification after the editor has saved, and
                    // parameter 2147483793 is removed from every connector that has it.
                    var metaObject = SystemInstances.ObjectMgr.GetObjectToModify(CoDeSysDeviceHelper.GetCpuDevice(project.Handle).MetaObject);

                    if (metaObject.Object is IDeviceObject)
                    {
                        var devCpuWithRedundant = metaObject.Object as IDeviceObject;

                        foreach (IConnector connector in devCpuWithRedundant.Connectors)
                        {
                            if (ParameterHelper.GetConnectorParameter(2147483793, connector) != null)
                            {
                                connector.HostParameterSet.RemoveParameter(2147483793);
                            }
                        }
                    }

                    SystemInstances.ObjectMgr.SetObject(metaObject, true);

                    // Forces a full garbage collection after the large batch of object
                    // modifications.
                    GC.Collect();

                    // Associate FPGA memory area of redundant CPU to a redundant controller with same FPGA Memory Area
                    CoDeSysDeviceHelper.SetupRedundancyDevicesMemoryArea(SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, objectUpdating));

                    // Update Redundancy Information
                    SetProgress(OneThird);

                    // Always true at this point, because the enclosing block already requires
                    // Disable. It re-imports what was exported and removed at the start.
                    if (isRedundant == RedundancyInfoEnum.Disable)
                    {
                        UpdateRedundancyConfiguration.ImportRedundancyConfiguration();
                    }

                    ////Update Redundancy Information
                    {
                        // If a redundancy object exists, it is hidden and the RedundancyLib
                        // library is added to the project.
                        var redundancyObjet = ObjectMgrHelper.Get3SRedundancyObject(project.Handle);
                        if (redundancyObjet != null)
                        {
                            IMetaObject meta = SystemInstances.ObjectMgr.GetObjectToModify(redundancyObjet.MetaObject);

                            if (meta.Object != null && (IRedundancyObject)meta.Object != null)
                            {
                                ((IRedundancyObject)meta.Object).LocatedHidden = true;
                            }

                            SystemInstances.ObjectMgr.SetObject(meta, true);
                            LibraryHelper.AddLibraryToProject(project.Handle, "RedundancyLib", "3S - Smart Software Solutions GmbH");
                        }
                    }
                }

                if (updatingFromOldVersion)
                {
                    var cpuModify = false;
                    var cpuMetaObject = SystemInstances.ObjectMgr.GetObjectToModify(CoDeSysDeviceHelper.GetCpuDevice(project.Handle).MetaObject);
                    var cpuDevice = (IDeviceObject)cpuMetaObject.Object;

                    // Remove SOE;
                    var soeElement = GetSoeDataElementFromDevice(cpuDevice);
                    // GetSoeDataElementFromDevice returns null when no connector has the
                    // system-event parameter. In that case only the parameter removal can mark the
                    // CPU as modified.
                    if (soeElement != null)
                    {
                        soeElement.Value = "0";
                        cpuModify = true;
                    }

                    foreach (IConnector connector in cpuDevice.Connectors)
                    {
                        if (ParameterHelper.GetConnectorParameter(2147483793, connector) != null)
                        {
                            connector.HostParameterSet.RemoveParameter(2147483793);
                            cpuModify = true;
                        }
                    }

                    // The CPU is handed back with commit only if something changed.
                    SystemInstances.ObjectMgr.SetObject(cpuMetaObject, cpuModify);
                }

                // Reconciliation pass over every object in the project. Profibus slaves and
                // modules, Modbus devices and objects imported by the safety plugin are left
                // untouched.
                foreach (Guid id in SystemInstances.ObjectMgr.GetAllObjects(project.Handle))
                {
                    if (SystemInstances.ObjectMgr.ExistsObject(project.Handle, id))
                    {
                        var obj = SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, id);

                        if (obj.Object is IDeviceObject)
                        {
                            if (ProfibusHelper.IsProfibusSlave((obj.Object as IDeviceObject).DeviceInfo.Categories) ||
                                ProfibusHelper.IsProfibusModule((obj.Object as IDeviceObject).DeviceInfo.Categories))
                            {
                                continue;
                            }

                            var device = SafetySupport.Plugin.SystemInstances.ObjectsImported;

                            if (ModbusHelper.IsModbus(obj.Object as IDeviceObject))
                            {
                                continue;
                            }

                            // A null safety plugin instance means no object counts as imported.
                            if (device != null && device.IsObjectImported(obj))
                            {
                                continue;
                            }

                            var act = SystemInstances.ObjectMgr.GetObjectToModify(project.Handle, id);

                            if (act.Object is IDeviceObject)
                            {
                                var device2 = act.Object as IDeviceObject;
                                if (device2 != null)
                                {
                                    // Every remaining device is re-enabled, whatever its previous
                                    // Disable state.
                                    device2.Disable = false;

                                    foreach (IConnector connector in device2.Connectors)
                                    {
                                        if (!connector.IsExplicit)
                                        {
                                            // On implicit connectors, parameter 1074796547 is
                                            // reset to its default value if it differs.
                                            var param = ParameterHelper.GetConnectorParameter(1074796547, connector);
                                            if (param != null)
                                            {
                                                if (((IDataElement)param).Value != ((IDataElement)param).DefaultValue)
                                                {
                                                    ((IDataElement)param).Value = ((IDataElement)param).DefaultValue;
                                                }
                                            }
                                        }
                                    }

                                    // CPU-category devices also get their explicit connectors'
                                    // parameter sets aligned with their current description.
                                    if (DeviceCategories.HasCategory(device2.DeviceInfo.Categories, 43000))
                                    {
                                        IDeviceCatalogueFilter filter = new VeltebexDeviceFilter(43000);
                                        var deviceDescriptions = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<_3S.ElreVia.DeviceObject.IDeviceRepository>().GetAllDevices();
                                        IDeviceDescription nextCpuDevDesc = null;

                                        foreach (IDeviceDescription dd in deviceDescriptions)
                                        {
                                            // The repository description with the same id and the
                                            // same version as the already-replaced CPU. The last
                                            // match is kept.
                                            if (filter.Match(dd) && dd.DeviceIdentification.Id == device2.DeviceIdentification.Id && dd.DeviceIdentification.Version == device2.DeviceIdentification.Version)
                                            {
                                                nextCpuDevDesc = dd;
                                            }
                                        }

                                        if (device2 != null)
                                        {
                                            Type explicitConnector = typeof(IExplicitConnector);
                                            // Only sub-objects whose stub type is an explicit
                                            // connector are opened for modification.
                                            foreach (Guid metaObj in device2.MetaObject.SubObjectGuids)
                                            {
                                                IMetaObjectStub stubObj = SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, metaObj);
                                                if (!explicitConnector.IsAssignableFrom(stubObj.ObjectType))
                                                {
                                                    continue;
                                                }

                                                var connectorObj = SystemInstances.ObjectMgr.GetObjectToModify(project.Handle, metaObj).Object as IExplicitConnector;
                                                if (connectorObj != null && connectorObj.IsExplicit)
                                                {
                                                    // For each connector of the description with the
                                                    // same ConnectorId, parameters the description has
                                                    // and the object lacks are added with the
                                                    // description's default value.
                                                    foreach (IConnector extenalConnector in nextCpuDevDesc.Connectors)
                                                    {
                                                        if (connectorObj.ConnectorId == extenalConnector.ConnectorId)
                                                        {
                                                            foreach (IParameter param in extenalConnector.HostParameterSet)
                                                            {
                                                                bool isEqual = false;

                                                                foreach (IParameter connectorParameter in connectorObj.HostParameterSet)
                                                                {
                                                                    if (connectorParameter.Id == param.Id)
                                                                    {
                                                                        isEqual = true;
                                                                    }
                                                                }

                                                                if (!isEqual)
                                                                {
                                                                    connectorObj.HostParameterSet.AddParameter(param.Id, ((IDataElement)param).VisibleName, ((IParameter)param).GetAccessRight(true), ((IParameter)param).GetAccessRight(false), param.ChannelType, (param as IParameter10).ParamType);
                                                                    ((IDataElement)connectorObj.HostParameterSet.GetParameter(param.Id)).Value = ((IDataElement)param).DefaultValue;
                                                                }
                                                            }

                                                            // Parameters on the object that the description does
                                                            // not have are collected first and removed
                                                            // afterwards. This avoids changing the set while it
                                                            // is being enumerated.
                                                            var listParameterRemoved = new List<long>();

                                                            foreach (IParameter parameter in connectorObj.HostParameterSet)
                                                            {
                                                                bool isEqual = false;

                                                                foreach (IParameter parameter2 in extenalConnector.HostParameterSet)
                                                                {
                                                                    if (parameter.Id == parameter2.Id)
                                                                    {
                                                                        isEqual = true;
                                                                    }
                                                                }

                                                                if (!isEqual)
                                                                {
                                                                    listParameterRemoved.Add(parameter.Id);
                                                                }
                                                            }

                                                            if (listParameterRemoved.Count > 0)
                                                            {
                                                                foreach (var parameterId in listParameterRemoved)
                                                                {
                                                                    // Ids in the I/O mapping range (see
                                                                    // IsParameterMappingIo) are kept even if the
                                                                    // description does not have them.
                                                                    if (!IsParameterMappingIo(parameterId))
                                                                    {
                                                                        connectorObj.HostParameterSet.RemoveParameter(parameterId);
                                                                    }
                                                                }
                                                            }

                                                            listParameterRemoved.Clear();
                                                        }
                                                    }

                                                    SystemInstances.ObjectMgr.SetObject(connectorObj.MetaObject, true);

                                                    // For the I/O connectors of a CPU whose id differs
                                                    // from the project CPU's id, the bindings saved by
                                                    // ReadData are written back, but only for the four
                                                    // listed device ids.
                                                    if (connectorObj.MetaObject.Name == "Integrated I/O" || connectorObj.MetaObject.Name == "I/O and Fast I/O")
                                                    {
                                                        if (cpu.DeviceIdentification.Id != device2.DeviceIdentification.Id)
                                                        {
                                                            if (device2.DeviceIdentification.Id == XP300.DeviceIdentificationId ||
                                                                device2.DeviceIdentification.Id == XP315.DeviceIdentificationId ||
                                                                device2.DeviceIdentification.Id == XP325.DeviceIdentificationId ||
                                                                device2.DeviceIdentification.Id == XP340.DeviceIdentificationId)
                                                            {
                                                                updater.UpdateData(connectorObj.MetaObject, device2.DeviceIdentification.Id);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        SetProgress(OneThird);
                                    }
                                }
                            }

                            // Checked on every device that reached this point, CPU or not.
                            if (act.Object is IDeviceObject)
                            {
                                if ((act.Object as IDeviceObject).DeviceIdentification.Id.Equals(NX6010.DeviceIdentificationId) || (act.Object as IDeviceObject).DeviceIdentification.Id.Equals(NX6020.DeviceIdentificationId))
                                {
                                    _conditionGenerateInExport = true;
                                }
                            }

                            SystemInstances.ObjectMgr.SetObject(act, true);
                        }
                    }
                }

                RemoveIntegratedIoGvl(project);
                RemoveUpdateDigitalIO(project, cpu);
            }

            // Cleared before the final enabling pass. That pass runs even when the update was
            // cancelled.
            IsUpdating = false;

            // fixed Modbus TCP/RTU Devices to be enabled to set as Approved Devices
            foreach (Guid id in SystemInstances.ObjectMgr.GetAllObjects(project.Handle))
            {
                // Every disabled device in the project is enabled, including the Modbus and
                // Profibus devices skipped above.
                IDeviceObject device = SystemInstances.ObjectMgr.GetObjectToRead(project.Handle, id).Object as IDeviceObject;
                if (device != null && device.Disable)
                {
                    IDeviceObject act = SystemInstances.ObjectMgr.GetObjectToModify(project.Handle, id).Object as IDeviceObject;

                    act.Disable = false;
                    SystemInstances.ObjectMgr.SetObject(act.MetaObject, true);
                }
            }

            CloseWaitForm();
        }

        /// <summary>
        /// Returns true for ids in [2147485440, 2147486080). This is five consecutive ranges 128
        /// wide, starting at the last five ids of the I/O parameter list. For example, 2147485500
        /// gives true, and 2147486080 gives false.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        private static bool IsParameterMappingIo(long parameterId)
        {
            if (parameterId >= 2147485440 && parameterId < 2147485568)
            {
                return true;
            }

            if (parameterId >= 2147485568 && parameterId < 2147485696)
            {
                return true;
            }

            if (parameterId >= 2147485696 && parameterId < 2147485824)
            {
                return true;
            }

            if (parameterId >= 2147485824 && parameterId < 2147485952)
            {
                return true;
            }

            if (parameterId >= 2147485952 && parameterId < 2147486080)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets a boolean parameter on the first connector chosen by selectConnector. The parameter
        /// is opened read-only first and writable only when a change is needed. The value is
        /// written as "TRUE" or "FALSE". A missing parameter is ignored.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        private static void SetBooleanParameterValue(bool value, DeviceEditor deviceEditor, Func<IConnector, bool> selectConnector, long parameterId)
        {
            var parameter = deviceEditor.GetParameter(selectConnector, parameterId, false);
            if (parameter == null)
            {
                return;
            }

            bool invalid = false;
            bool actual = false;
            // bool.TryParse ignores case, so "TRUE" and "true" both read as true. A value such as
            // "1" does not parse and forces a rewrite.
            if (!bool.TryParse(parameter.Value, out actual))
            {
                invalid = true;
            }

            if (value != actual || invalid)
            {
                // Opened a second time with the writable flag only when a write is needed. For
                // example, value false with a stored "TRUE" writes "FALSE".
                parameter = deviceEditor.GetParameter(selectConnector, parameterId, true);
                parameter.Value = value.ToString().ToUpperInvariant();
            }
        }

        /// <summary>
        /// Creates or removes the task named "Configuration" under the first task configuration
        /// among the active application's direct children. It does nothing if there is no task
        /// configuration.
        /// </summary>
        private static void UpdateConfigurationTask(IProject project, bool isCreateConfigurationTask)
        {
            // Only direct children of the active application are searched, and the first task
            // configuration found is used.
            var taskConfig = (from childGuid in SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, project.ActiveApplication).SubObjectGuids
                              let childStub = SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, childGuid)
                              where typeof(ITaskConfigObject).IsAssignableFrom(childStub.ObjectType)
                              select (ITaskConfigObject)childStub.ToMetaObject(false).Object)
                .FirstOrDefault();
            if (taskConfig == null)
            {
                return;
            }

            var configurationTask = taskConfig.Tasks.Where(task => StringComparer.OrdinalIgnoreCase.Equals(task.Name, "Configuration")).FirstOrDefault();

            // The new task runs every 4000 µs at priority 4 with the watchdog off. It gets one POU
            // call, named after the task plus ".EtherCAT_Task", inserted at the front of its list.
            if (isCreateConfigurationTask && configurationTask == null)
            {
                var configTask = CoDeSysDeviceHelper.CreateAndAddObjectToProject(Guids.ObjectGuids.TaskObjectFactoryGuid, new string[0], project.Handle, taskConfig.MetaObject.ObjectGuid, "Configuration").MetaObject;
                ITaskObject configTaskObject = null;
                try
                {
                    configTaskObject = (ITaskObject)configTask.GetModifyCopy().Object;
                    configTaskObject.Interval = "4000";
                    configTaskObject.Priority = "4";
                    configTaskObject.Watchdog.Enabled = false;
                    configTaskObject.IntervalUnit = "µs";
                    var name = configTaskObject.Name + ".EtherCAT_Task";
                    var ethercatTask = configTaskObject.CreatePOU(name);
                    ethercatTask.Comment = name;
                    configTaskObject.POUs.Insert(0, ethercatTask);
                }
                finally
                {
                    // The task object is handed back in finally. If GetModifyCopy itself fails,
                    // configTaskObject is still null when this line runs.
                    SystemInstances.ObjectMgr.SetObject(configTaskObject.MetaObject, true);
                }
            }
            else if (!isCreateConfigurationTask && configurationTask != null)
            {
                // Matched by name case-insensitively, so a task called "configuration" is removed
                // as well.
                IMetaObject configTaskMeta = configurationTask.MetaObject;
                SystemInstances.ObjectMgr.RemoveObject(configTaskMeta.ProjectHandle, configTaskMeta.ObjectGuid);
            }
        }

        /// <summary>
        /// Lazily yields the subtree below objectGuid in post-order. For root R with children A
        /// (child A1) and B, the order is A1, A, B, R.
        /// </summary>
        private static IEnumerable<IMetaObjectStub> GetAllObjectsAsStubFromLeavesToGivenRoot(int projectHandle, Guid objectGuid)
        {
            var objectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
            if (objectStub != null)
            {
                foreach (var child in objectStub.SubObjectGuids)
                {
                    foreach (IMetaObjectStub stub in GetAllObjectsAsStubFromLeavesToGivenRoot(projectHandle, child))
                    {
                        yield return stub;
                    }
                }
            }

            // The root is yielded even when its stub is null, which is why callers check for null.
            yield return objectStub;
        }

        /// <summary>
        /// Shows the form over the main frame, with the product name in the text, and applies the
        /// stored progress at once.
        /// </summary>
        private static void OpenWaitForm()
        {
            if (_waitForm == null)
            {
                _waitForm = new WaitForm();
                _waitForm.Show(SystemInstances.FrameForm.Handle, string.Format(CultureInfo.InvariantCulture, Strings.ProjectUpdate_WaitToUpdating, ProductOEMCustomization.Name), Strings.ProjectUpdate_WaitTitle);
                SetWaitFormProgress(); // Show atual progress value.
            }
        }

        /// <summary>
        /// Uses the delayed close and clears the field so the next OpenWaitForm creates a fresh
        /// form.
        /// </summary>
        private static void CloseWaitForm()
        {
            if (_waitForm != null)
            {
                _waitForm.CloseDelayed();
                _waitForm = null;
            }
        }

        /// <summary>
        /// Truncates to an int: 33.33 becomes 33 and 66.67 becomes 66.
        /// </summary>
        private static void SetWaitFormProgress()
        {
            if (_waitForm != null)
            {
                _waitForm.ProgressBar = (int)_currentWaitFormProgress;
            }
        }

        /// <summary>
        /// Sets an absolute position; it does not add to the previous one.
        /// </summary>
        private static void SetProgress(double value)
        {
            _currentWaitFormProgress = value;
            SetWaitFormProgress();
        }

        /// <summary>
        /// Returns the "SOE_SERVICE_ENABLE_DISABLE" sub-element of parameter 2147484930 from the
        /// first connector that has that parameter, or null if no connector has it.
        /// </summary>
        private static IDataElement GetSoeDataElementFromDevice(IDeviceObject devCpu)
        {
            IDataElement soeElement = null;

            foreach (IConnector connector in devCpu.Connectors)
            {
                if (connector != null)
                {
                    var parameterSystemEvent = connector.HostParameterSet.GetParameter(2147484930);
                    if (parameterSystemEvent != null)
                    {
                        soeElement = ((IDataElement)parameterSystemEvent).SubElements["SOE_SERVICE_ENABLE_DISABLE"];
                        break;
                    }
                }
            }

            return soeElement;
        }

        /// <summary>
        /// Replaces the CPU with the first CPU-category description whose DeviceInfo.Name equals
        /// that of the selected target and whose version is versionTarget. It matches by display
        /// name, not by id. The CPU is left as it is when nothing matches.
        /// </summary>
        private static void UpdateCPU(Guid targetGuid, string versionTarget, int projectHandle, IDeviceObject cpu)
        {
            IDeviceCatalogueFilter filter = new VeltebexDeviceFilter(43000);
            var deviceDescriptions = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<_3S.ElreVia.DeviceObject.IDeviceRepository>().GetAllDevices();
            IDeviceObject selected = CoDeSysDeviceHelper.GetDevice(projectHandle, targetGuid);

            foreach (IDeviceDescription dd in deviceDescriptions)
            {
                // The first matching description wins.
                if (filter.Match(dd) && dd.DeviceInfo.Name == selected.DeviceInfo.Name && dd.DeviceIdentification.Version == versionTarget)
                {
                    _guidInUpdating = cpu.MetaObject.ObjectGuid;
                    UpdateDeviceObject(projectHandle, cpu.MetaObject.ObjectGuid, dd.DeviceIdentification.Type, dd.DeviceIdentification.Id, null, dd.DeviceIdentification.Version);
                    break;
                }
            }
        }

        /// <summary>
        /// Brings the first CPU-category device that is not the primary CPU to its newest
        /// description. It does nothing if there is no such device.
        /// </summary>
        private static void UpdateCpuRedundant(int projectHandle)
        {
            var cpuDevice = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 43000).Where(device => !RedundancyHelper.IsPrimaryCpu(projectHandle, device.MetaObject.ObjectGuid)).FirstOrDefault();
            if (cpuDevice == null)
            {
                return;
            }

            _guidInUpdating = cpuDevice.MetaObject.ObjectGuid;
            UpdateDeviceObject(cpuDevice);
        }

        /// <summary>
        /// Replaces the device with the newest description of the same type and id. The module id
        /// is passed when that description is a module identification.
        /// </summary>
        private static void UpdateDeviceObject(IDeviceObject deviceObject)
        {
            var deviceDescription = CoDeSysDeviceHelper.GetNewestDeviceDescription(deviceObject.DeviceIdentification.Type, deviceObject.DeviceIdentification.Id);
            if (deviceDescription != null)
            {
                var deviceIdentification = deviceDescription.DeviceIdentification;
                var moduleIdentification = deviceIdentification as IModuleIdentification;
                int type = deviceIdentification.Type;
                string id = deviceIdentification.Id;
                string moduleId = moduleIdentification == null ? null : moduleIdentification.ModuleId;
                string version = deviceIdentification.Version;

                IMetaObject metaObject = deviceObject.MetaObject;

                UpdateDeviceObject(metaObject.ProjectHandle, metaObject.ObjectGuid, type, id, moduleId, version);
            }
        }

        /// <summary>
        /// Rebuilds a Profibus master from the newest description, or replaces a slave with the new
        /// version. For a master it saves every connector parameter, swaps the device in the rack
        /// model, creates the new master under the CPU, moves the children over, and copies back
        /// the values and I/O addresses. Devices that are neither master nor slave are left
        /// unchanged.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "TODO: Fix and remove this when possible.")]
        private static bool UpdateProfibus(int projectHandle, IDeviceObject devObject, IDeviceDescription deviceToProcess)
        {
            bool shouldReturn = true;

            if (ProfibusHelper.IsProfibusMaster(devObject.DeviceInfo.Categories))
            {
                // Saving Before Connectors Profibus
                Dictionary<int, Dictionary<long, IParameter>> connectorAndParameters = new Dictionary<int, Dictionary<long, IParameter>>();
                // The snapshot is keyed by connector id and then by parameter id. The copy-back
                // below looks up each new connector id in it.
                foreach (IConnector connector in devObject.Connectors)
                {
                    var parameters = new Dictionary<long, IParameter>();
                    foreach (IParameter param in connector.HostParameterSet)
                    {
                        parameters.Add(param.Id, param);
                    }

                    connectorAndParameters.Add(connector.ConnectorId, parameters);
                }

                // Raised before the master is taken off its rack and cleared after the copy-back,
                // so other code can see a master rebuild is in progress.
                IsProfibusUpdating = true;

                // Second update Master profibus
                var masterData = Evsatro.Devices.DeviceData.Configuration.FindDevice(devObject.MetaObject.ObjectGuid, devObject.MetaObject.ProjectHandle) as ModuleDataBase;
                int slot = masterData.RackSlot;
                string deviceName = devObject.MetaObject.Name;
                var rackProfibus = masterData.Rack;

                // The old master is removed from the rack's configuration and from the rack. Its
                // slot was saved just above so the new master can take the same position.
                if (rackProfibus != null)
                {
                    rackProfibus.Configuration.RemoveDevice(masterData);
                    rackProfibus.RemoveDevice(masterData);
                }

                // The newest description with type 32 and the master's id.
                var deviceToUpdate = CoDeSysDeviceHelper.GetNewestDeviceDescription(32, devObject.DeviceIdentification.Id).DeviceIdentification;

                var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
                // The old object is renamed by appending a number from 0 to 255 taken from the
                // first byte of a new guid, for example "Dev" becomes "Dev137". This frees the
                // original name for the new master.
                SystemInstances.ObjectMgr.RenameObject(projectHandle, devObject.MetaObject.ObjectGuid, deviceName + Guid.NewGuid().ToByteArray()[0].ToString(CultureInfo.InvariantCulture)); // To fixed the object name.
                var deviceMasterProfibusCreated = CoDeSysDeviceHelper.CreateAndAddDeviceToProject(projectHandle, cpuDevice.MetaObject.ObjectGuid, deviceToUpdate, deviceName);
                // If creation fails, no children are moved and the old, renamed master is not
                // removed.
                if (deviceMasterProfibusCreated != null)
                {
                    // Third move sub5objects
                    MoveChilds(projectHandle, devObject.MetaObject.ObjectGuid, deviceMasterProfibusCreated.MetaObject.ObjectGuid);
                    // Children must be moved before removing the old master, or they would be
                    // removed along with it.
                    SystemInstances.ObjectMgr.RemoveObject(devObject.MetaObject.ProjectHandle, devObject.MetaObject.ObjectGuid);

                    // fixed rack
                    var newMasterData = Evsatro.Devices.DeviceData.Configuration.FindDevice(deviceMasterProfibusCreated.MetaObject.ObjectGuid, deviceMasterProfibusCreated.MetaObject.ProjectHandle) as ModuleDataBase;
                    var device_common_master = DeviceBuilder.FindDevice(newMasterData) as ModuleBase;

                    // The new master goes back into the saved slot with the slot count of its new
                    // module.
                    if (rackProfibus != null)
                    {
                        rackProfibus.AddDevice(newMasterData, slot, (int)device_common_master.Slots);
                    }

                    // Copies old values into parameters with the same id, at most two levels of
                    // sub-elements deep. Sub-elements are matched by identifier.
                    Editor devCommon = new Editor(deviceMasterProfibusCreated.MetaObject);
                    foreach (IConnector connector in deviceMasterProfibusCreated.Connectors)
                    {
                        var oldParams = connectorAndParameters[connector.ConnectorId];
                        foreach (IParameter param in connector.HostParameterSet)
                        {
                            if (oldParams.ContainsKey(param.Id))
                            {
                                IDataElement old = oldParams[param.Id];
                                if (param.HasSubElements)
                                {
                                    foreach (IDataElement subElement in param.SubElements)
                                    {
                                        IDataElement old2 = old.SubElements[subElement.Identifier];
                                        if (subElement.HasSubElements)
                                        {
                                            foreach (IDataElement subSubElement in subElement.SubElements)
                                            {
                                                ParameterHelper.SetParameter(old2.SubElements[subSubElement.Identifier].Value, devCommon, param, subElement.Identifier, subSubElement.Identifier); // Fifth
                                            }
                                        }
                                        else
                                        {
                                            ParameterHelper.SetParameter(old2.Value, devCommon, param, subElement.Identifier); // Fifth
                                        }
                                    }
                                }
                                else
                                {
                                    ParameterHelper.SetParameter(old.Value, devCommon, param); // Fifth
                                }
                            }
                        }
                    }

                    devCommon.Save(true);
                    // For each input or output channel parameter, automatic IEC addressing is
                    // turned off. The old IEC address is copied when the old connector had a
                    // parameter with the same id.
                    foreach (IConnector connector in deviceMasterProfibusCreated.Connectors)
                    {
                        var oldParams = connectorAndParameters[connector.ConnectorId];
                        foreach (IParameter p in connector.HostParameterSet)
                        {
                            if (p.ChannelType == ChannelType.Input || p.ChannelType == ChannelType.Output)
                            {
                                // Matches by parameter id, so it is true whenever the old connector
                                // had the same parameter. Any mapping is switched to manual
                                // addressing either way.
                                bool contains = oldParams.ContainsKey(p.Id);

                                // The master is fetched for modification separately for each
                                // channel parameter and written back each time.
                                var deviceProfibusObject = SystemInstances.ObjectMgr.GetObjectToModify(deviceMasterProfibusCreated.MetaObject);
                                var oldVar = ParameterHelper.GetConnectorParameter(p.Id, ParameterHelper.GetConnector(deviceProfibusObject.Object as IDeviceObject, connector.ModuleType));
                                ((IDataElement)oldVar).IoMapping.AutomaticIecAddress = false;

                                if (contains)
                                {
                                    var var = oldParams[p.Id];
                                    ((IDataElement)oldVar).IoMapping.IecAddress = ((IDataElement)var).IoMapping.IecAddress;
                                }

                                SystemInstances.ObjectMgr.SetObject(deviceProfibusObject, true);
                            }
                        }
                    }
                }

                IsProfibusUpdating = false;
                SetProgress(OneThird);
            }
            else if (ProfibusHelper.IsProfibusSlave(devObject.DeviceInfo.Categories))
            {
                // A slave keeps its type and id and takes the candidate's version.
                _guidInUpdating = devObject.MetaObject.ObjectGuid;
                UpdateDeviceObject(projectHandle, devObject.MetaObject.ObjectGuid, devObject.DeviceIdentification.Type, devObject.DeviceIdentification.Id, null, deviceToProcess.DeviceIdentification.Version);
                return shouldReturn;
            }

            // Also reached for masters and for devices that are neither master nor slave.
            return shouldReturn;
        }

        /// <summary>
        /// Moves every child node of one object under another. It copies them to a temporary file,
        /// removes them from the old parent and pastes them under the new parent. Safety-imported
        /// objects are suspended for the whole move and resumed in finally.
        /// </summary>
        private static void MoveChilds(int projectHandle, Guid oldParentGuid, Guid newParentGuid)
        {
            var safetyObject = SafetySupport.Plugin.SystemInstances.ObjectsImported;
            if (safetyObject != null)
            {
                safetyObject.SuspendAll();
            }

            try
            {
                var projectStructure = SystemInstances.ObjectMgr.GetProjectStructure(projectHandle);
                var parentTree = projectStructure.FindNode(oldParentGuid, true);
                var parentTargetTree = projectStructure.FindNode(newParentGuid, true);
                // The nodes pass through a temporary file with a 32 KiB buffer. If the paste
                // throws, the file is left on disk.
                var tempFile = Path.GetTempFileName();
                int bufferSize = 32768;

                using (var stm2 = File.Create(tempFile, bufferSize))
                {
                    var resultNodes = parentTree.GetNodes();
                    // Copy first, then remove: the stream already holds the nodes when they leave
                    // the tree.
                    projectStructure.CopyToStream(resultNodes, stm2, true);
                    projectStructure.RemoveNodes(resultNodes);
                    // Rewound so the paste reads from the start of what was just written.
                    stm2.Seek(0, SeekOrigin.Begin);
                    parentTargetTree.PasteFromStream(stm2, null, null);
                }

                File.Delete(tempFile);
            }
            finally
            {
                if (safetyObject != null)
                {
                    safetyObject.ResumeAll();
                }
            }
        }

        /// <summary>
        /// Central replace step. It checks the arguments, deals with safety-imported objects, runs
        /// the matching before-update actions, runs the replace-device command, and refreshes the
        /// CPU's I/O connector parameters.
        /// </summary>
        private static void UpdateDeviceObject(int projectHandle, Guid objectGuid, int deviceType, string deviceId, string moduleId, string version)
        {
            if (deviceId == null)
            {
                throw new ArgumentNullException("deviceId");
            }

            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            // Without the safety plugin, no object is suspended and none is skipped.
            var safetyObjectsImported = SafetySupport.Plugin.SystemInstances.ObjectsImported;
            Guid[] objectsToSuspend = null;

            if (safetyObjectsImported != null)
            {
                // For the NX3810 id, the device and its first application descendant are suspended
                // for the replacement and resumed in finally. If there is no application,
                // Guid.Empty is suspended with it.
                if (deviceId == NX3810.DeviceIdentificationId)
                {
                    var applicationGuid = SystemInstances.ObjectMgr.GetDescendants(projectHandle, objectGuid, false).Where(stub => typeof(IApplicationObject).IsAssignableFrom(stub.ObjectType)).Select(stub => stub.ObjectGuid).FirstOrDefault();

                    objectsToSuspend = new Guid[] { objectGuid, applicationGuid };
                    safetyObjectsImported.Suspend(objectsToSuspend);
                }
                else if (safetyObjectsImported.IsObjectImported(projectHandle, objectGuid))
                {
                    // Any other safety-imported object is left unreplaced and nothing is reported.
                    return;
                }
            }

            try
            {
                // Actions run in registration order, before the command, and receive the object
                // guid that is about to be replaced.
                foreach (BeforeUpdateDevice beforeUpdateDevice in _beforeUpdateDevices)
                {
                    if (beforeUpdateDevice.Match(deviceType, deviceId))
                    {
                        beforeUpdateDevice.Action(projectHandle, objectGuid);
                    }
                }

                // The command arguments are handle, type, id, version, an optional "-M=" module
                // id, and then the object guid. For example, module id 7 adds "-M=7" before the
                // guid.
                string[] parameters = null;
                if (moduleId != null)
                {
                    parameters = new string[] { projectHandle.ToString(CultureInfo.InvariantCulture), deviceType.ToString(CultureInfo.InvariantCulture), deviceId, version, "-M=" + moduleId, objectGuid.ToString() };
                }
                else
                {
                    parameters = new string[] { projectHandle.ToString(CultureInfo.InvariantCulture), deviceType.ToString(CultureInfo.InvariantCulture), deviceId, version, objectGuid.ToString() };
                }

                ((ICommandManager2)SystemInstances.Engine.CommandManager).ExecuteCommand(CodesysGuids.OriginalReplaceDeviceCommandGuid, parameters);

                // Runs after every replacement that reaches this point, whatever device was
                // replaced.
                UpdateExplicitConnectors(deviceId);
            }
            finally
            {
                // Resumed in finally, so the suspended objects come back even if the command
                // throws.
                if (objectsToSuspend != null)
                {
                    safetyObjectsImported.Resume(objectsToSuspend);
                }
            }
        }

        /// <summary>
        /// Copies the twelve I/O parameter values from the current CPU's description into the CPU's
        /// "Integrated I/O" and "I/O and Fast I/O" connectors. Each connector is written back with
        /// commit only if some leaf value changed.
        /// </summary>
        private static void UpdateExplicitConnectors(string updateDeviceId)
        {
            string[] explicitConnectorToUpdate = new string[2] { "Integrated I/O", "I/O and Fast I/O" };
            bool isCommit = false;
            long[] connectorParameters = new long[12] { 2147483648, 2147483904, 2147484160, 2147484416, 2147484672, 2147484928, 2147485184, 2147485440, 2147485568, 2147485696, 2147485824, 2147485952 };

            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(SystemInstances.Engine.Projects.PrimaryProject.Handle);
            var cpuDeviceDescription = ComponentManager.Singleton.GetSystemInstance<_3S.ElreVia.DeviceObject.IDeviceRepository>().GetDevice(cpuDevice.DeviceIdentification);

            // For Update we need Found the External Connectors for the Device Updated
            if (cpuDeviceDescription != null)
            {
                // Only explicit connectors of the description whose visible name is one of the two
                // I/O names.
                foreach (IConnector connector in cpuDeviceDescription.Connectors.Cast<IConnector>().Where(connector => connector.IsExplicit && explicitConnectorToUpdate.Contains(connector.VisibleInterfaceName)))
                {
                    isCommit = false;
                    var newParameterSetOfSameExplicitConnector = connector.HostParameterSet;

                    // The project connector with the same visible name. First throws if the CPU
                    // has no such connector.
                    var explicitConnectorForUpdate = ParameterHelper.GetExplicitConnectors(cpuDevice).Where(explicitCon => explicitCon.VisibleInterfaceName.Equals(connector.VisibleInterfaceName)).First();
                    var explicitConnectorParameterSet = explicitConnectorForUpdate.HostParameterSet;
                    var metaOjbect = SystemInstances.ObjectMgr.GetObjectToModify(explicitConnectorForUpdate.MetaObject);
                    var metaObjectParameterSet = (metaOjbect.Object as IConnector).HostParameterSet;

                    foreach (var parm in connectorParameters)
                    {
                        // Only ids present both in the description and in the project connector
                        // are copied.
                        if (newParameterSetOfSameExplicitConnector.Contains(parm) && explicitConnectorParameterSet.Contains(parm))
                        {
                            IParameter newFromNewDevice = newParameterSetOfSameExplicitConnector.GetParameter(parm);
                            IParameter toModifyParameter = metaObjectParameterSet.GetParameter(parm);

                            UpdateParam(newFromNewDevice, toModifyParameter);
                            ForceUpdateIOMappingData(newFromNewDevice, toModifyParameter);
                        }
                    }

                    // isCommit is reset for each connector, so an unchanged connector is handed
                    // back without commit.
                    SystemInstances.ObjectMgr.SetObject(metaOjbect, isCommit);
                }
            }

            // Recurses through sub-elements by identifier and copies only leaf values that differ.
            // Any changed leaf sets isCommit.
            void UpdateParam(IDataElement newParameter, IDataElement oldParameter)
            {
                if (newParameter.HasSubElements)
                {
                    foreach (IDataElement subElement in newParameter.SubElements)
                    {
                        UpdateParam(subElement, oldParameter.SubElements[subElement.Identifier]);
                    }
                }
                else if (oldParameter.Value != newParameter.Value)
                {
                    isCommit = true;
                    oldParameter.Value = newParameter.Value;
                }
            }
        }

        /// <summary>
        /// Returns true when the old parameter's custom items have the same Data and Name, index by
        /// index, as the new parameter's. A difference, or any exception while comparing, makes it
        /// return false.
        /// </summary>
        internal static bool ForceUpdateIOMappingData(IParameter newparam, IParameter oldparam)
        {
            bool isDefault = true;
            bool isFlag = false;

            try
            {
                // Only the old parameter's count drives the loop, so extra items on the new
                // parameter are not compared.
                for (int i = 0; i < oldparam.CustomItems.Count; i++)
                {
                    ICustomItem oldCustomItem = oldparam.CustomItems[i];
                    ICustomItem newCustomItem = newparam.CustomItems[i];

                    if (!oldCustomItem.Data.Equals(newCustomItem.Data) || !oldCustomItem.Name.Equals(newCustomItem.Name))
                    {
                        isFlag = isFlag || isDefault;
                    }
                }
            }
            catch
            {
                // Because isDefault is always true here, any exception counts as a difference.
                isFlag = isFlag || isDefault;
            }

            return !isFlag;
        }

        /// <summary>
        /// Asks for confirmation. If safety-imported objects exist, it also asks whether to delete
        /// them and deletes them on Yes. Only when every answer is Yes does it run the command with
        /// the save/send-archive guid and return true. Otherwise it clears
        /// CoDeSysDeviceHelper.IsUpdateDevice and returns false.
        /// </summary>
        private static bool ShowConfirmationMessage()
        {
            DialogResult result = VeltebexMessageBox.ShowQuestion(Strings.ProjectUpdate_Question, Strings.ProjectUpdate_Description, MessageBoxButtons.YesNo);
            var resultSafety = DialogResult.Yes;
            if (result == DialogResult.Yes)
            {
                var deviceImported = SafetySupport.Plugin.SystemInstances.ObjectsImported;
                // The second question is asked only when the plugin reports imported objects.
                if (deviceImported != null && deviceImported.AreObjectsImported)
                {
                    resultSafety = VeltebexMessageBox.ShowQuestion(Strings.ProjectUpdate_SafetyQuestion, Strings.ProjectUpdate_Description, MessageBoxButtons.YesNo);
                    if (resultSafety == DialogResult.Yes)
                    {
                        SystemInstances.Engine.CommandManager.GetCommand(CodesysGuids.DeleteSafetyObjectsImportedCommandGuid).ExecuteBatch(new string[0]);
                    }
                }
            }

            // resultSafety stays Yes when the second question was not asked.
            if (result == DialogResult.Yes && resultSafety == DialogResult.Yes)
            {
                string[] parameters = new string[] { };
                SystemInstances.Engine.CommandManager.GetCommand(CodesysGuids.OriginalSaveSendArchiveCommandGuid).ExecuteBatch(parameters);
                return true;
            }
            else
            {
                // Returns the flag just set to false.
                CoDeSysDeviceHelper.IsUpdateDevice = false;
                return CoDeSysDeviceHelper.IsUpdateDevice;
            }
        }

        /// <summary>
        /// Compares the COM connectors (module type 60002) of the new CPU's description with those
        /// of the project CPU. For each project COM port it lists the modes of parameter 1 that the
        /// new CPU lacks, and it gives an empty list for a COM port the new CPU does not have. For
        /// example, project COM 1 {A, B} against new COM 1 {A} gives {COM 1: [B]}.
        /// </summary>
        private static Dictionary<string, List<string>> GetComRestrictions(IDeviceDescription nextCpuDevDesc)
        {
            Dictionary<string, List<string>> nextCpuCOMRestrictions = new Dictionary<string, List<string>>();
            foreach (IConnector connector in nextCpuDevDesc.Connectors)
            {
                if (connector.ModuleType == 60002)
                {
                    var parameters = new List<string>();

                    // The mode list comes from parameter 1's enumeration display names. A
                    // non-enumeration parameter gives an empty list.
                    var modeParameter = connector.HostParameterSet.GetParameter(1);

                    if (modeParameter.IsEnumeration)
                    {
                        foreach (var enumValue in ((IEnumerationDataElement)modeParameter).EnumerationValues)
                        {
                            parameters.Add(enumValue.VisibleName);
                        }
                    }

                    nextCpuCOMRestrictions.Add(connector.VisibleInterfaceName, parameters);
                }
            }

            Dictionary<string, List<string>> projectCpuCOMRestrictions = new Dictionary<string, List<string>>();

            var cpu = CoDeSysDeviceHelper.GetCpuDevice(SystemInstances.Engine.Projects.PrimaryProject.Handle);
            if (cpu != null)
            {
                foreach (var connector in ParameterHelper.GetExplicitConnectors(cpu, 60002))
                {
                    var parameters = new List<string>();

                    var modeParameter = connector.HostParameterSet.GetParameter(1);

                    if (modeParameter.IsEnumeration)
                    {
                        foreach (var enumValue in ((IEnumerationDataElement)modeParameter).EnumerationValues)
                        {
                            parameters.Add(enumValue.VisibleName);
                        }
                    }

                    projectCpuCOMRestrictions.Add(connector.VisibleInterfaceName, parameters);
                }
            }

            Dictionary<string, List<string>> nextCPUCOMRestrictionsForProject = new Dictionary<string, List<string>>();

            // If either side has no COM connectors, nothing is reported.
            if (nextCpuCOMRestrictions.Count > 0 && projectCpuCOMRestrictions.Count > 0)
            {
                foreach (var projectCpuCOMRestriction in projectCpuCOMRestrictions)
                {
                    if (nextCpuCOMRestrictions.Keys.Contains(projectCpuCOMRestriction.Key))
                    {
                        foreach (var projectCpuParameter in projectCpuCOMRestriction.Value)
                        {
                            if (!nextCpuCOMRestrictions[projectCpuCOMRestriction.Key].Contains(projectCpuParameter))
                            {
                                if (!(nextCPUCOMRestrictionsForProject.Keys.Contains(projectCpuCOMRestriction.Key)))
                                {
                                    nextCPUCOMRestrictionsForProject.Add(projectCpuCOMRestriction.Key, new List<string>());
                                }

                                nextCPUCOMRestrictionsForProject[projectCpuCOMRestriction.Key].Add(projectCpuParameter);
                            }
                        }
                    }
                    else
                    {
                        // An empty list marks the whole connector as missing. The caller reports
                        // this as a missing connector.
                        nextCPUCOMRestrictionsForProject.Add(projectCpuCOMRestriction.Key, new List<string>());
                    }
                }
            }

            return nextCPUCOMRestrictionsForProject;
        }

        /// <summary>
        /// Returns the names of project CPU connectors of the given module type that the new CPU
        /// lacks. Names are reported only when the project has more connectors of that type than
        /// the new CPU. For example, project {NET 2, NET 3} against new {NET 2} gives [NET 3].
        /// </summary>
        private static List<string> GetConnectorRestrictions(IDeviceDescription nextCpuDevDesc, int connectorModuleType, bool connectorAlwaysExist)
        {
            List<string> nextCpuEthernetNet1Restrictions = new List<string>();
            foreach (IConnector connector in nextCpuDevDesc.Connectors)
            {
                if (connector.ModuleType == connectorModuleType)
                {
                    nextCpuEthernetNet1Restrictions.Add(connector.VisibleInterfaceName);
                }
            }

            List<string> projectCpuEthernetNet1Restrictions = new List<string>();

            var cpu = CoDeSysDeviceHelper.GetCpuDevice(SystemInstances.Engine.Projects.PrimaryProject.Handle);
            if (cpu != null)
            {
                foreach (var connector in ParameterHelper.GetExplicitConnectors(cpu, connectorModuleType))
                {
                    projectCpuEthernetNet1Restrictions.Add(connector.VisibleInterfaceName);
                }
            }

            List<string> nextCpuEthernetNet1Result = new List<string>();

            // With connectorAlwaysExist true, a new CPU with no connector of this type reports
            // nothing. With false, it reports every project connector of this type. Equal counts
            // report nothing, even if the names differ.
            if ((nextCpuEthernetNet1Restrictions.Count > 0 || !connectorAlwaysExist) && projectCpuEthernetNet1Restrictions.Count > 0 && projectCpuEthernetNet1Restrictions.Count > nextCpuEthernetNet1Restrictions.Count)
            {
                foreach (var projectCpuEthernetNet1Restriction in projectCpuEthernetNet1Restrictions)
                {
                    if (!nextCpuEthernetNet1Restrictions.Contains(projectCpuEthernetNet1Restriction))
                    {
                        nextCpuEthernetNet1Result.Add(projectCpuEthernetNet1Restriction);
                    }
                }
            }

            return nextCpuEthernetNet1Result;
        }

        /// <summary>
        /// Removes the integrated I/O GVL if it exists, after suspending modification protection on
        /// it.
        /// </summary>
        private static void RemoveIntegratedIoGvl(IProject project)
        {
            Guid integratedIoGvl = IoConnectorCommon.IntegratedIoGvlGuid;
            var preventObjectModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();

            if (SystemInstances.ObjectMgr.ExistsObject(project.Handle, integratedIoGvl))
            {
                preventObjectModification.Suspend(integratedIoGvl);
                SystemInstances.ObjectMgr.RemoveObject(project.Handle, integratedIoGvl);
            }
        }

        /// <summary>
        /// Only for an NX5101 CPU. Removes the UpdateDigitalIO POU and its call in MainPrg,
        /// suspending modification protection on each object while it is changed.
        /// </summary>
        private static void RemoveUpdateDigitalIO(IProject project, IDeviceObject cpu)
        {
            if (cpu.DeviceIdentification.Id != NX5101.DeviceIdentificationId)
            {
                return;
            }

            var preventObjectModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();
            string pouName = "UpdateDigitalIO";

            if (PouHelper.ExistsPou(project.Handle, pouName))
            {
                Guid pouGuid = PouHelper.GetPOUObject(pouName).MetaObject.ObjectGuid;
                preventObjectModification.Suspend(pouGuid);
                SystemInstances.ObjectMgr.RemoveObject(project.Handle, pouGuid);
                preventObjectModification.Resume(pouGuid);
            }

            if (PouHelper.ExistsPou(project.Handle, "MainPrg"))
            {
                var mainPrg = PouHelper.GetPOUObject("MainPrg");
                Guid mainPrgGuid = mainPrg.MetaObject.ObjectGuid;
                preventObjectModification.Suspend(mainPrgGuid);
                var mainPrgModify = (IPOUObject)SystemInstances.ObjectMgr.GetObjectToModify(mainPrg.MetaObject).Object;
                string impCode = (mainPrgModify.Implementation as ISTImplementationObject)?.TextDocument?.Text;
                // The call is looked for anywhere in MainPrg's structured text, and only if the
                // implementation is structured text.
                if (impCode != null && impCode.Contains(string.Format("{0}();", pouName)))
                {
                    // Only calls that follow a line feed are removed, so a call on the first line
                    // of the text stays.
                    string textToRemove = string.Format("\n{0}();", pouName);
                    (mainPrgModify.Implementation as ISTImplementationObject).TextDocument.Text = impCode.Replace(textToRemove, string.Empty);
                }

                SystemInstances.ObjectMgr.SetObject(mainPrgModify.MetaObject, true);
                preventObjectModification.Resume(mainPrgGuid);
            }
        }

        /// <summary>
        /// Parses a Profibus revision from the version string with the old two-part pattern. A
        /// revision of 0.0 falls back to the four-part pattern, and a string with no old match is
        /// tried with the dash pattern. If none matches it returns null, and the caller then
        /// ignores that candidate.
        /// </summary>
        private Version GetProfibusRevision(IDeviceIdentification deviceIdent)
        {
            Match match = OldVersionFormat.Match(deviceIdent.Version);
            if (!string.IsNullOrEmpty(match.Value))
            {
                var revision = new Version(match.Groups[RevisionName].Value);

                if (revision.Equals(new Version("0.00")))
                {
                    match = NextoVersionFormat.Match(deviceIdent.Version);
                    revision = !string.IsNullOrEmpty(match.Value) ? new Version(match.Groups[RevisionName].Value) : revision;
                }

                return revision;
            }

            // The dash pattern also parses "1.05" as 1.5, so "- 1.05" and "- 1.5" compare equal.
            match = NewVersionFormat.Match(deviceIdent.Version);
            if (!string.IsNullOrEmpty(match.Value))
            {
                return new Version(match.Groups[RevisionName].Value);
            }

            return null;
        }
        #endregion

        #region Classes

        /// <summary>
        /// Mutable record of one module: project handle, parent and own guids, object, name, index,
        /// type, id and version. The constructor sets every field, and each property reads or
        /// writes one field.
        /// </summary>
        public class Modules
        {
            private int projetcHandle;
            private Guid parentGuid;
            private Guid objectGuid;
            private IObject moduleObject;
            private string nameObject;
            private int index;
            private int type;
            private string id, version;

            public Modules(int handle, Guid parent, Guid objectIdentifier, IObject moduleObj, string nameObj, int index, int type, string id, string version)
            {
                this.projetcHandle = handle;
                this.parentGuid = parent;
                this.objectGuid = objectIdentifier;
                this.moduleObject = moduleObj;
                this.nameObject = nameObj;
                this.index = index;
                this.type = type;
                this.id = id;
                this.version = version;
            }

            public int ProjectHandle
            {
                get
                {
                    return this.projetcHandle;
                }

                set
                {
                    this.projetcHandle = value;
                }
            }

            public Guid ParentGuid
            {
                get
                {
                    return this.parentGuid;
                }

                set
                {
                    this.parentGuid = value;
                }
            }

            public Guid ObjectGuid
            {
                get
                {
                    return this.objectGuid;
                }

                set
                {
                    this.objectGuid = value;
                }
            }

            public IObject ModuleOject
            {
                get
                {
                    return this.moduleObject;
                }

                set
                {
                    this.moduleObject = value;
                }
            }

            public string NameObject
            {
                get
                {
                    return this.nameObject;
                }

                set
                {
                    this.nameObject = value;
                }
            }

            public int Index
            {
                get
                {
                    return this.index;
                }

                set
                {
                    this.index = value;
                }
            }

            public int ModuleType
            {
                get
                {
                    return this.type;
                }

                set
                {
                    this.type = value;
                }
            }

            public string Id
            {
                get
                {
                    return this.id;
                }

                set
                {
                    this.id = value;
                }
            }

            public string Version
            {
                get
                {
                    return this.version;
                }

                set
                {
                    this.version = value;
                }
            }
        }

        /// <summary>
        /// Callback run before a matching device is replaced. It receives the project handle and
        /// the guid of the object about to be replaced.
        /// </summary>
        public delegate void BeforeUpdateDeviceAction(int projectHandle, Guid objectGuid);

        /// <summary>
        /// Registration entry for a before-update action: the device type and id it applies to, and
        /// the action itself.
        /// </summary>
        class BeforeUpdateDevice
        {
            public int DeviceType { get; set; }

            public string DeviceId { get; set; }

            public BeforeUpdateDeviceAction Action { get; set; }

            /// <summary>
            /// True only when both the type and the id match, with the id compared ordinally and
            /// case-sensitively.
            /// </summary>
            public bool Match(int deviceType, string deviceId)
            {
                if (DeviceType == deviceType && DeviceId.Equals(deviceId, StringComparison.Ordinal))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Carries the I/O-mapping bindings of the listed device types across a CPU replacement:
        /// ReadData captures them, and UpdateData recreates them on a connector for a given device
        /// id.
        /// </summary>
        class MigrationIoMapping
        {
            /// <summary>
            /// Adapter limited to the digital, analog and RTD binding types of the four listed
            /// device families.
            /// </summary>
            [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
            readonly DeviceAdapter _deviceAdapter = new DeviceAdapter(new Type[]
            {
                typeof(XP300IoMappingsDigitalInputsBinding),
                typeof(XP300IoMappingsDigitalOutputsBinding),

                typeof(XP315IoMappingsDigitalInputsBinding),
                typeof(XP315IoMappingsDigitalOutputsBinding),

                typeof(XP325IoMappingsDigitalInputsBinding),
                typeof(XP325IoMappingsDigitalOutputsBinding),

                typeof(XP340IoMappingsDigitalInputsBinding),
                typeof(XP340IoMappingsDigitalOutputsBinding),

                typeof(XP315IoMappingsAnalogInputsBinding),

                typeof(XP325IoMappingsAnalogInputsBinding),
                typeof(XP325IoMappingsAnalogOutputsBinding),

                typeof(XP340IoMappingsAnalogInputsBinding),
                typeof(XP340IoMappingsAnalogOutputsBinding),

                typeof(XP315IoMappingsRtdInputsBinding),
                typeof(XP325IoMappingsRtdInputsBinding),
                typeof(XP340IoMappingsRtdInputsBinding),
            });

            /// <summary>
            /// Starts empty, so UpdateData saves nothing if ReadData was never called or failed.
            /// </summary>
            [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
            IDeviceBinding[] _deviceBindings = new IDeviceBinding[0];

            /// <summary>
            /// Any exception while loading is swallowed, and _deviceBindings keeps its previous
            /// contents.
            /// </summary>
            public void ReadData(int projectHandle, IEnumerable<Guid> objectGuids)
            {
                try
                {
                    _deviceBindings = _deviceAdapter.LoadDevices(projectHandle, objectGuids, false).ToArray();
                }
                catch
                {
                }
            }

            /// <summary>
            /// Rebuilds each saved binding as the matching binding class for
            /// deviceIdentificationId, attaches it to the given connector and copies ChannelName,
            /// DataType, Description, Index and VariableName. All rebuilt bindings are saved
            /// together with SaveMode.UpdateAll.
            /// </summary>
            public void UpdateData(IMetaObject metaObjectExplicitConnector, string deviceIdentificationId)
            {
                _deviceAdapter.SaveDevices(
                    _deviceBindings.Select(baseDeviceBinding =>
                    {
                        if (baseDeviceBinding == null)
                        {
                            return null;
                        }

                        // Each binding is matched against the five binding kinds in turn. The
                        // first kind that fits decides, and a binding of no known kind yields
                        // null.
                        CommonIoMappingsDigitalInputsBinding digitalInputs;
                        if ((digitalInputs = baseDeviceBinding as CommonIoMappingsDigitalInputsBinding) != null)
                        {
                            var deviceBindingDigitalInputs = CreateIoMappingsDigitalInputsBinding();
                            if (deviceBindingDigitalInputs == null)
                            {
                                return null;
                            }

                            deviceBindingDigitalInputs.SetDeviceBinding(metaObjectExplicitConnector);
                            deviceBindingDigitalInputs.ChannelName = digitalInputs.ChannelName;
                            deviceBindingDigitalInputs.DataType = digitalInputs.DataType;
                            deviceBindingDigitalInputs.Description = digitalInputs.Description;
                            deviceBindingDigitalInputs.Index = digitalInputs.Index;
                            deviceBindingDigitalInputs.VariableName = digitalInputs.VariableName;
                            return deviceBindingDigitalInputs;
                        }

                        CommonIoMappingsDigitalOutputsBinding digitalOutputs;
                        if ((digitalOutputs = baseDeviceBinding as CommonIoMappingsDigitalOutputsBinding) != null)
                        {
                            var deviceBindingDigitalOutputs = CreateIoMappingsDigitalOutputsBinding();
                            if (deviceBindingDigitalOutputs == null)
                            {
                                return null;
                            }

                            deviceBindingDigitalOutputs.SetDeviceBinding(metaObjectExplicitConnector);
                            deviceBindingDigitalOutputs.ChannelName = digitalOutputs.ChannelName;
                            deviceBindingDigitalOutputs.DataType = digitalOutputs.DataType;
                            deviceBindingDigitalOutputs.Description = digitalOutputs.Description;
                            deviceBindingDigitalOutputs.Index = digitalOutputs.Index;
                            deviceBindingDigitalOutputs.VariableName = digitalOutputs.VariableName;
                            return deviceBindingDigitalOutputs;
                        }

                        CommonIoMappingsAnalogInputsBinding analogInputs;
                        if ((analogInputs = baseDeviceBinding as CommonIoMappingsAnalogInputsBinding) != null)
                        {
                            var deviceBindingAnalogInputs = CreateIoMappingsAnalogInputsBinding();
                            if (deviceBindingAnalogInputs == null)
                            {
                                return null;
                            }

                            deviceBindingAnalogInputs.SetDeviceBinding(metaObjectExplicitConnector);
                            deviceBindingAnalogInputs.ChannelName = analogInputs.ChannelName;
                            deviceBindingAnalogInputs.DataType = analogInputs.DataType;
                            deviceBindingAnalogInputs.Description = analogInputs.Description;
                            deviceBindingAnalogInputs.Index = analogInputs.Index;
                            deviceBindingAnalogInputs.VariableName = analogInputs.VariableName;
                            return deviceBindingAnalogInputs;
                        }

                        CommonIoMappingsAnalogOutputsBinding analogOutputs;
                        if ((analogOutputs = baseDeviceBinding as CommonIoMappingsAnalogOutputsBinding) != null)
                        {
                            var deviceBindingAnalogOutputs = CreateIoMappingsAnalogOutputsBinding();
                            if (deviceBindingAnalogOutputs == null)
                            {
                                return null;
                            }

                            deviceBindingAnalogOutputs.SetDeviceBinding(metaObjectExplicitConnector);
                            deviceBindingAnalogOutputs.ChannelName = analogOutputs.ChannelName;
                            deviceBindingAnalogOutputs.DataType = analogOutputs.DataType;
                            deviceBindingAnalogOutputs.Description = analogOutputs.Description;
                            deviceBindingAnalogOutputs.Index = analogOutputs.Index;
                            deviceBindingAnalogOutputs.VariableName = analogOutputs.VariableName;
                            return deviceBindingAnalogOutputs;
                        }

                        CommonIoMappingsRtdInputsBinding rtdInputs;
                        if ((rtdInputs = baseDeviceBinding as CommonIoMappingsRtdInputsBinding) != null)
                        {
                            var deviceBindingRtdInputs = CreateIoMappingsRtdInputsBinding();
                            if (deviceBindingRtdInputs == null)
                            {
                                return null;
                            }

                            deviceBindingRtdInputs.SetDeviceBinding(metaObjectExplicitConnector);
                            deviceBindingRtdInputs.ChannelName = rtdInputs.ChannelName;
                            deviceBindingRtdInputs.DataType = rtdInputs.DataType;
                            deviceBindingRtdInputs.Description = rtdInputs.Description;
                            deviceBindingRtdInputs.Index = rtdInputs.Index;
                            deviceBindingRtdInputs.VariableName = rtdInputs.VariableName;
                            return deviceBindingRtdInputs;
                        }

                        // Null results are filtered out before saving, so bindings with no class
                        // for the device id are dropped.
                        return null;
                    }).Where(deviceBinding => deviceBinding != null),
                    SaveMode.UpdateAll);

                // Digital binding classes exist for all four device ids. Any other id gives null.
                CommonIoMappingsDigitalInputsBinding CreateIoMappingsDigitalInputsBinding()
                {
                    if (deviceIdentificationId == XP300.DeviceIdentificationId)
                    {
                        return new XP300IoMappingsDigitalInputsBinding();
                    }

                    if (deviceIdentificationId == XP315.DeviceIdentificationId)
                    {
                        return new XP315IoMappingsDigitalInputsBinding();
                    }

                    if (deviceIdentificationId == XP325.DeviceIdentificationId)
                    {
                        return new XP325IoMappingsDigitalInputsBinding();
                    }

                    if (deviceIdentificationId == XP340.DeviceIdentificationId)
                    {
                        return new XP340IoMappingsDigitalInputsBinding();
                    }

                    return null;
                }

                CommonIoMappingsDigitalOutputsBinding CreateIoMappingsDigitalOutputsBinding()
                {
                    if (deviceIdentificationId == XP300.DeviceIdentificationId)
                    {
                        return new XP300IoMappingsDigitalOutputsBinding();
                    }

                    if (deviceIdentificationId == XP315.DeviceIdentificationId)
                    {
                        return new XP315IoMappingsDigitalOutputsBinding();
                    }

                    if (deviceIdentificationId == XP325.DeviceIdentificationId)
                    {
                        return new XP325IoMappingsDigitalOutputsBinding();
                    }

                    if (deviceIdentificationId == XP340.DeviceIdentificationId)
                    {
                        return new XP340IoMappingsDigitalOutputsBinding();
                    }

                    return null;
                }

                CommonIoMappingsAnalogInputsBinding CreateIoMappingsAnalogInputsBinding()
                {
                    if (deviceIdentificationId == XP315.DeviceIdentificationId)
                    {
                        return new XP315IoMappingsAnalogInputsBinding();
                    }

                    if (deviceIdentificationId == XP325.DeviceIdentificationId)
                    {
                        return new XP325IoMappingsAnalogInputsBinding();
                    }

                    if (deviceIdentificationId == XP340.DeviceIdentificationId)
                    {
                        return new XP340IoMappingsAnalogInputsBinding();
                    }

                    return null;
                }

                // Analog outputs exist only for XP325 and XP340. For an XP300 or XP315 id,
                // analog-output bindings are dropped.
                CommonIoMappingsAnalogOutputsBinding CreateIoMappingsAnalogOutputsBinding()
                {
                    if (deviceIdentificationId == XP325.DeviceIdentificationId)
                    {
                        return new XP325IoMappingsAnalogOutputsBinding();
                    }

                    if (deviceIdentificationId == XP340.DeviceIdentificationId)
                    {
                        return new XP340IoMappingsAnalogOutputsBinding();
                    }

                    return null;
                }

                CommonIoMappingsRtdInputsBinding CreateIoMappingsRtdInputsBinding()
                {
                    if (deviceIdentificationId == XP315.DeviceIdentificationId)
                    {
                        return new XP315IoMappingsRtdInputsBinding();
                    }

                    if (deviceIdentificationId == XP325.DeviceIdentificationId)
                    {
                        return new XP325IoMappingsRtdInputsBinding();
                    }

                    if (deviceIdentificationId == XP340.DeviceIdentificationId)
                    {
                        return new XP340IoMappingsRtdInputsBinding();
                    }

                    return null;
                }
            }
        }
        #endregion
    }
}
