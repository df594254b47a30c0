/*
 * Updates a device project to newer device descriptions and carries the user's configuration
 * across each replacement. UpdateDeviceProject is the main path. It asks about connectors the new
 * CPU lacks, swaps libraries and saves redundancy settings, host parameter sets and integrated IO
 * mappings of the old CPU. It then replaces the PLC, CPU and every descendant device through the
 * host's replace-device command in UpdateDeviceObject, writes the saved values back and runs
 * cleanup steps unless CancelUpdate is set. Static fields hold the update state, the wait form
 * progress and the registered before-update actions, so every instance shares them.
 */
namespace Evsatro.Devices.ProjectUpdate
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using _3S.ElreVia.ApplicationObject;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.TargetSettings;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.GVLObject;
    using _3S.ElreVia.POUObject;
    using _3S.ElreVia.ProjectInfoObject;
    using _3S.ElreVia.Redundancy;
    using _3S.ElreVia.STObject;
    using _3S.ElreVia.TaskConfig;
    using CdsObjectsHelper.Editors;
    using CodeBase;
    using CodeBase.Enuns;
    using CodeBase.Extensions;
    using CodeBase.Guids;
    using CodeBase.Helper;
    using CodeBase.Objects;
    using CodeBase.Utils;
    using CodeBus.Can;
    using CodeBus.Ethernet;
    using CodeObject;
    using Configurations.Helpers;
    using DeviceBinding;
    using CodeBase.DeviceBinding;
    using CodeBase.DeviceBinding.ParameterBinding;
    using DeviceService;
    using DiagramEditor;
    using Key;
    using ModuleBindings.CPUs;
    using Protocols;
    using Protocols.PreventModification;
    using Protocols.UpdateParameters;
    using Profiles;
    using Resources;
    using SafetySupport;
    using ShapeControllers.CompactPlcs;
    using ShapeControllers.DevicesBase;
    using ShapeControllers.Modules;
    using Utilities;
    using AP = Evsatro.Devices.AP;
    using Customization = CodeBase.Customization;
    using IDeviceRepository = _3S.ElreVia.Core.Device.IDeviceRepository;
    using IOsConnector = Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
    using LibraryHelper = CodeBase.Helper.LibraryHelper;
    using Strings = Evsatro.Resources.Strings;

    [TypeGuid("{2A412428-3F64-4E96-87F0-BD80A8689C7B}")]
    [SuppressMessage(
        "StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage(
        "StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    public partial class ProjectUpdate
    {
        /// <summary>
        /// Absolute progress values for the wait form. SetProgress assigns rather than adds, so
        /// each call with OneThird leaves the bar at 33 (the int cast truncates 33.33) and
        /// TwoThirds shows 66.
        /// </summary>
        private const double OneThird = 100 / 3.0;
        private const double TwoThirds = 200 / 3.0;
        /// <summary>
        /// Device id compared against children in UpdateDeviceProject's child loop; a child
        /// carrying this id is not offered a newer description.
        /// </summary>
        private const string EmptyId = "0000 0000";
        /// <summary>
        /// The single wait form shared by all instances; OpenWaitForm creates it only while this is
        /// null, and CloseWaitForm resets it so the next update opens a fresh one.
        /// </summary>
        private static WaitForm waitForm;
        /// <summary>
        /// Last value passed to SetProgress; OpenWaitForm shows this stored value when the form
        /// appears.
        /// </summary>
        private static double currentWaitFormProgress;
        /// <summary>
        /// Backs IsUpdating; UpdateDeviceProject sets it true right before the PLC replace and
        /// false after the cleanup steps, so other code can tell that a replacement is in progress.
        /// </summary>
        private static bool isUpdating;
        private static bool isProfibusUpdating;
        /// <summary>
        /// Object guid of the device currently being replaced; each replace path assigns it just
        /// before calling the replace command so listeners can recognise that object.
        /// </summary>
        private static Guid guidInUpdating;
        /// <summary>
        /// Backs ConfigGuid; UpdateDeviceProject sets it to each bus master child it replaces, and
        /// it is not cleared afterwards in this code.
        /// </summary>
        private static Guid configGuid;
        /// <summary>
        /// Backs CancelUpdate; UpdateDeviceProject reads it after the child loop and skips the
        /// whole cleanup block when it is true.
        /// </summary>
        private static bool cancelUpdate;

        // it means if we will have a .vmf metadata with special vars values we will need to generate the file in original export process (bug 104642)
        private static bool _conditionGenerateInExport = false;

        /// <summary>
        /// GVLs that are removed from projects of compact PLCs.
        /// </summary>
        private static readonly IReadOnlyCollection<string> InappropriateGVLsToRemove = new string[] { "Module_Diagnostics", "IOQualities" };

        /// <summary>
        /// Gets an ordered collection of action to be taken before updating device.
        /// </summary>
        private static List<BeforeUpdateDevice> beforeUpdateDevices = new List<BeforeUpdateDevice>();

        /// <summary>
        /// Based on Codesys ProjectDeviceUpdate Plug-In.
        /// </summary>
        public ProjectUpdate()
        {
        }

        /// <summary>
        /// Event raised when objects about to be removed are asked.
        /// </summary>
        public event EventHandler<QueryRemovingObjectsEventArgs> QueryRemovingObjects;

        /// <summary>
        /// Event used to resolve legacy code referencing old variables names.
        /// </summary>
        public event EventHandler<ResolvingLegacyCodeEventArgs> ResolvingLegacyCode;

        /// <summary>
        /// Event used to notify that special variables need update.
        /// </summary>
        public static event EventHandler<ProjectUpdatingEventArgs> UpdatingSpecialVariables;

        /// <summary>
        /// Action definition to be taken before updating device.
        /// </summary>
        /// <param name="projectHandle">Handle of project</param>
        /// <param name="objectGuid">Guid of device object</param>
        public delegate void BeforeUpdateDeviceAction(int projectHandle, Guid objectGuid);

        /// <summary>
        /// Gets or sets if the project is being updated.
        /// </summary>
        public static bool IsUpdating
        {
            get { return isUpdating; }
            set { isUpdating = value; }
        }

        /// <summary>
        /// Gets or sets if the profibus project is being updated.
        /// </summary>
        public static bool IsProfibusUpdating
        {
            get { return isProfibusUpdating; }
            set { isProfibusUpdating = value; }
        }

        /// <summary>
        /// Gets or sets the object guid of config to be updated.
        /// </summary>
        public static Guid GuidInUpdating
        {
            get { return guidInUpdating; }
            set { guidInUpdating = value; }
        }

        /// <summary>
        /// Gets or sets the config guid.
        /// </summary>
        public static Guid ConfigGuid
        {
            get { return configGuid; }
            set { configGuid = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is to cancel the update.
        /// </summary>
        public static bool CancelUpdate
        {
            get { return cancelUpdate; }
            set { cancelUpdate = value; }
        }

        /// <summary>
        /// Gets it means if we will have a .vmf metadata with special vars values we will need to generate the file in original export process (bug 104642).
        /// </summary>
        public static bool ConditionGenerateInExport
        {
            // Read-only outside; UpdateDeviceProject is the place in this code that changes the
            // backing field.
            get { return _conditionGenerateInExport; }
        }

        /// <summary>
        /// Adds an action to be taken before updating device.
        /// </summary>
        /// <param name="deviceType">The device type to be updated.</param>
        /// <param name="deviceId">The device identification to be updated.</param>
        /// <param name="action">The action to be taken before updating device.</param>
        public static void AddBeforeUpdateDeviceAction(int deviceType, string deviceId, BeforeUpdateDeviceAction action)
        {
            // No duplicate check is made: registering the same type and id twice makes both
            // actions run, in the order they were added, before each matching replace.
            beforeUpdateDevices.Add(
                new BeforeUpdateDevice { DeviceType = deviceType, DeviceId = deviceId, Action = action });
        }

        /// <summary>
        /// Check restrictions to CPU update process.
        /// </summary>
        /// <param name="nextCpuDeviceId">The next Cpu device id.</param>
        /// <param name="nextCpuVersion">The next Cpu version.</param>
        /// <param name="isNoUICommand">The no-UI command.</param>
        /// <returns>True if connectors and libraries was ok. False if the user answered "no" in the message box.</returns>
        public static bool CheckCpuUpdateRestrictions(string nextCpuDeviceId, string nextCpuVersion, bool isNoUICommand = false)
        {
            // Narrows the known devices to CPU modules whose TargetId equals the requested id by
            // ordinal comparison, so case differences give no match.
            var filteredCpus = DeviceBuilder.DeviceList
                .Select(device => new { device, cpuModule = device as ICpuBase })
                .Where(c => c.cpuModule != null)
                .Where(c => string.Equals(c.cpuModule.TargetId, nextCpuDeviceId, StringComparison.Ordinal))
                .Select(c => c.cpuModule);

            var devDescNextCpuFiltered = filteredCpus?.SelectMany(
                cpuModule => Configurations.Helpers.DeviceHelper.GetDeviceById(cpuModule.DeviceId),
                (cpuModule, cpuDevDesc) => new { cpuModule, cpuDevDesc })
                .Where(c => c.cpuDevDesc.DeviceIdentification.Version == nextCpuVersion)
                .Select(c => c.cpuDevDesc);

            List<string> restrictionConnectors = new List<string>();

            // With no matching description the list stays empty and ShowMissingConnectorsDialog
            // returns true without asking, so an unknown target CPU never blocks the update here.
            if (devDescNextCpuFiltered != null && devDescNextCpuFiltered.Any())
            {
                // Only the first matching description is checked, even if several CPU modules
                // share the id and version.
                var nextCpuDevDesc = devDescNextCpuFiltered.First();
                // Three connector module types are compared. Only the second call passes
                // connectorAlwaysExist as true, which makes GetConnectorRestrictions skip that
                // type entirely when the new CPU has no connector of it.
                restrictionConnectors.AddRange(GetConnectorRestrictions(nextCpuDevDesc, 60002, false));
                restrictionConnectors.AddRange(GetConnectorRestrictions(nextCpuDevDesc, 60000, true));
                restrictionConnectors.AddRange(GetConnectorRestrictions(nextCpuDevDesc, 60005, false));
            }

            // The collected names from all three types are shown together in one message.
            return ShowMissingConnectorsDialog(restrictionConnectors, isNoUICommand);
        }

        /// <summary>
        /// Show missing connectors dialog.
        /// </summary>
        /// <param name="connsMissing">The conn missing.</param>
        /// <param name="isNoUICommand">The is no UI command.</param>
        /// <returns>Return .t.</returns>
        private static bool ShowMissingConnectorsDialog(List<string> connsMissing, bool isNoUICommand = false)
        {
            // Builds one prompt: the top message, a blank line, one line per missing connector,
            // another blank line with the missing-connection note, and the closing question.
            var missingConnectors = false;
            StringBuilder bob = new StringBuilder();
            if (connsMissing.Any())
            {
                bob.AppendLine(Strings.ProjectUpdate_UpdateRestrictionsTopMessage);
                bob.AppendLine(); // Separator

                foreach (var connName in connsMissing)
                {
                    // Each name is formatted into the resource pattern with the invariant culture,
                    // so the text does not depend on the user's number or date settings.
                    bob.AppendLine(
                        string.Format(
                            CultureInfo.InvariantCulture, Strings.ProjectUpdate_ConnectorMissing, connName));
                    missingConnectors = true;
                }

                if (missingConnectors)
                {
                    bob.AppendLine(); // Separator
                    bob.AppendLine(Strings.ProjectUpdate_UpdateRestrictionsMissingConn);
                }

                bob.AppendLine(); // Separator
                bob.AppendLine(Strings.ProjectUpdate_UpdateRestrictionsQuestion);

                // In this branch isNoUICommand is true, so the method answers true and the text
                // built above is dropped without being shown.
                if (isNoUICommand)
                {
                    return isNoUICommand;
                }

                // Yes is the default choice; any answer other than Yes returns false and makes the
                // caller abandon the update.
                return AP.Engine.MessageService.Prompt(bob.ToString(), PromptChoice.YesNo, PromptResult.Yes) == PromptResult.Yes;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the project profile.
        /// </summary>
        /// <param name="projectHandle">Handle of project</param>
        /// <returns>The profile</returns>
        public static string GetCurrentProfile(int projectHandle)
        {
            // The stored profile name is kept only when the OEM profile list knows it; an unknown
            // or removed name falls back to the free profile.
            string profileName = ProjectProfileHelper.GetProfileName(projectHandle);

            if (Customization.Oem.Profiles.ContainsProfile(profileName))
            {
                return profileName;
            }
            else
            {
                return Customization.Oem.Profiles.FreeProfile;
            }
        }

        /// <summary>
        /// Update the attribute Project Profile of the project info object.
        /// </summary>
        /// <param name="projectHandle">Handle of project</param>
        /// <param name="newProfileName">The new profile name</param>
        public static void UpdateProjectInfoObject(int projectHandle, string newProfileName)
        {
            // Declared outside the try so the finally block can tell whether a writable copy was
            // obtained.
            IProjectInfoObject projectInfoObject = null;
            try
            {
                // Takes a writable copy of the project info object, identified by its fixed object
                // guid, and writes the profile name under the "Project Profile" key.
                projectInfoObject = (IProjectInfoObject)AP.ObjectMgr.GetObjectToModify(
                    projectHandle,
                    CodesysGuids.ProjectInfoObjectGuid).Object;
                projectInfoObject.PutValue(
                    "Project Profile",
                    newProfileName);
            }
            finally
            {
                // The copy is committed even when PutValue throws; if GetObjectToModify itself
                // fails the variable is still null and nothing is committed.
                if (projectInfoObject != null)
                {
                    AP.ObjectMgr.SetObject(
                        projectInfoObject.MetaObject,
                        true,
                        null);
                }
            }
        }

        /// <summary>
        /// Update the cpu for new profile.
        /// </summary>
        /// <param name="projectHandle">Handle of project</param>
        /// <param name="newProfileName">The new profile name</param>
        [Obsolete("MULTI-TARGET.")]
        public static void UpdateCpuForNewProfile(int projectHandle, string newProfileName)
        {
            // Only connectors with ConnectorId 3 receive the profile parameter; each such
            // connector commits its device separately.
            foreach (IConnector connector in CoDeSysDeviceHelper.GetCpuDevice(projectHandle).Connectors)
            {
                if (connector.ConnectorId == 3)
                {
                    // The parameter is added as a string parameter on first use, so older projects
                    // without it gain it here before the value is written.
                    if (!connector.HostParameterSet.Contains(2147605047L))
                    {
                        connector.HostParameterSet.AddParameter(
                            2147605047L,
                            "CurrentProjectProfileParameter",
                            AccessRight.Read,
                            AccessRight.ReadWrite,
                            ChannelType.None,
                            "std:STRING");
                    }

                    // The name is stored as a quoted string literal: a profile "P1" becomes the
                    // value 'P1'.
                    connector.HostParameterSet.GetParameter(2147605047L).Value =
                        string.Format(CultureInfo.InvariantCulture, "'{0}'", newProfileName);

                    // Requests a writable copy of the device that owns the connector and commits
                    // it marked as changed.
                    IMetaObject cpuMetaObject = AP.ObjectMgr.GetObjectToModify(
                        connector.GetDeviceObject().MetaObject);
                    AP.ObjectMgr.SetObject(cpuMetaObject, true, null);
                }
            }
        }

        /// <summary>
        /// Update the machine profile.
        /// </summary>
        /// <param name="projectHandle">Handle of project</param>
        [Obsolete("MULTI-TARGET.")]
        public static void UpdateMachineProfile(int projectHandle)
        {
            // Selects the bus connector whose module type is 40064 and whose interface name
            // matches exactly; used below to pick which parameter is written.
            bool IsNextoMiiConector(IConnector conn)
            {
                return conn.ModuleType == 40064 && conn.Interface == "Nexto.MII";
            }

            // An unknown project handle ends the method without changes.
            IProject project = AP.Engine.Projects.GetProjectByHandle(projectHandle);
            if (project == null)
            {
                return;
            }

            DeviceEditor cpuEditor = null;
            DeviceEditor busEditor = null;
            // Connector module type used when the CPU's device model cannot be found; a found CPU
            // model replaces it with its own value.
            int cpuConnectorModuleType = 63004;
            // Editors are created inside the try so the finally block saves whichever of them were
            // opened, even if a later step throws.
            try {
                string profileName = ProjectProfileHelper.GetProfileName(project);
                IMetaObjectStub activeApplication = Finder.GetActiveApplication(project);
                IMetaObjectStub bus = AP.NextoSystem.GetBusDeviceFrom(activeApplication);
                IMetaObjectStub cpu = AP.NextoSystem.GetCpuDeviceFrom(activeApplication);
                
                // A missing bus device is skipped; otherwise its parameter follows whether the
                // active application is a machine configuration.
                if(bus != null) {
                    busEditor = new DeviceEditor(bus);
                    SetBooleanParameterValue(
                        ProjectProfileHelper.IsMachineConfigurationFrom(activeApplication),
                        busEditor,
                        IsNextoMiiConector,
                        2147483652L);
                }
                
                Evsatro.Devices.DeviceData.DevicesBase.ICpuDevice cpuDevice = (Evsatro.Devices.DeviceData.DevicesBase.ICpuDevice)Evsatro.Devices.DeviceData.Configuration.FindDevice(cpu);
                // A null lookup result keeps the default module type chosen above.
                if (cpuDevice != null) {
                    cpuConnectorModuleType = cpuDevice.CPUConnectorModuleType;
                }

                cpuEditor = new DeviceEditor(cpu);
                // The CPU parameter is driven by whether the current profile grants complete
                // access, on the connector whose module type matches the CPU connector type.
                SetBooleanParameterValue(
                    Customization.Oem.GetCompleteAccess(profileName),
                    cpuEditor,
                    conn => conn.ModuleType == cpuConnectorModuleType,
                    2147605043L);
                
                // These two steps commit their own objects through the object manager,
                // independently of the two editors saved in the finally block.
                UpdateConfigurationTask(project);
                UpdateBootApplicationSettings(project);
            }
            finally {
                // Saves the CPU editor first and then the bus editor; a null editor is skipped by
                // the null-conditional call.
                cpuEditor?.Save(true);
                busEditor?.Save(true);
            }
        }

        /// <summary>
        /// Update the device object.
        /// </summary>
        /// <param name="deviceStub">The device in project.</param>
        /// <param name="newIdentification">The new device identification.</param>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1822:MarkMembersAsStatic",
            Justification = "TODO: Fix and remove this when possible.")]
        public void UpdateNonNextoDeviceObject(IMetaObjectStub deviceStub, IDeviceIdentification newIdentification)
        {
            // Both arguments are checked before any state changes, so a null argument leaves
            // guidInUpdating untouched.
            if (deviceStub == null)
            {
                throw new ArgumentNullException(nameof(deviceStub));
            }

            if (newIdentification == null)
            {
                throw new ArgumentNullException(nameof(newIdentification));
            }

            try
            {
                // Marks this object as the one being replaced for the duration of the command; the
                // finally block clears it even when the command throws.
                guidInUpdating = deviceStub.ObjectGuid;
                // Argument order expected by the replace command: project handle, device type,
                // device id, version, object guid. No module argument is passed on this path.
                string[] parameters = new string[]
                {
                    deviceStub.ProjectHandle.ToString(CultureInfo.InvariantCulture),
                    newIdentification.Type.ToString(CultureInfo.InvariantCulture),
                    newIdentification.Id,
                    newIdentification.Version, 
                    deviceStub.ObjectGuid.ToString()
                };

                // Both identifications are read before the replace command runs, because
                // afterwards the stub describes the new device.
                IDeviceIdentification oldIdentification = Finder.GetPlcDeviceIdentificationFrom(deviceStub);
                IDeviceIdentification childIdentification = Devicer.GetDeviceIdentification(deviceStub);

                // The newest description for the old type and id is used only to decide whether
                // the register-value step below applies.
                var deviceDescription = CoDeSysDeviceHelper.GetNewestDeviceDescription(oldIdentification.Type, oldIdentification.Id);
                ((ICommandManager2)AP.Engine.CommandManager).ExecuteCommand(CodesysGuids.OriginalReplaceDeviceCommandGuid, parameters);

                // There's no way of knowing if the project must update DeviceX2 Register Values. Therefore, this
                // procedure must run every time a project is updated, but only affects projects updated from DeviceX
                if (UpdateDeviceParametersNonNexto.GetAllDevicesX2().Contains(deviceDescription))
                {
                    // Both updates receive the identification captured before the replace, so they
                    // can compare the old child against the replaced device.
                    UpdateDeviceParametersNonNexto.UpdateEthercatParameter(deviceStub, childIdentification);
                    UpdateDeviceParametersNonNexto.UpdateEthernetParameter(deviceStub, childIdentification);
                }
            }
            finally
            {
                guidInUpdating = Guid.Empty;
            }
        }

        /// <summary>
        /// Update the device project.
        /// </summary>
        /// <param name="oldPlcDeviceStub">The plc device in project.</param>
        /// <param name="newIdentification">The new plc device identification.</param>
        public void UpdateNonNextoDeviceProject(IMetaObjectStub oldPlcDeviceStub, IDeviceIdentification newIdentification)
        {
            if (oldPlcDeviceStub == null)
            {
                throw new ArgumentNullException(nameof(oldPlcDeviceStub));
            }

            if (newIdentification == null)
            {
                throw new ArgumentNullException(nameof(newIdentification));
            }

            // Only a PLC may be the new root; any other device type is rejected before anything is
            // changed.
            if (!Devicer.IsPlcDevice(newIdentification))
            {
                throw new ArgumentException($"The new device must be a PLC. A type {newIdentification.Type} was found.", nameof(newIdentification));
            }

            int projectHandle = oldPlcDeviceStub.ProjectHandle;
            // The PLC itself is replaced first, keeping its attributes and diagnosis flag, so that
            // children can then be matched against the new PLC.
            UpdatePlcNonNextoDeviceObject(oldPlcDeviceStub, newIdentification);

            // The PLC stub and its identification are read again from the project after the
            // replace, so the children are matched against the new PLC.
            IMetaObjectStub newPlcDeviceStub = CodeBase.DeviceHelper.GetPlcDeviceStub(projectHandle);
            IDeviceIdentification newPlcDeviceIdentification = CodeBase.DeviceHelper.GetDeviceIdentification(newPlcDeviceStub);

            // Pairs every descendant with its identification; objects without one, such as plain
            // connectors, get null.
            var deviceStubsWithIdentification = newPlcDeviceStub.GetDescendants()
                .Select(stub => new
                {
                    stub,
                    identification = CodeBase.DeviceHelper.GetDeviceIdentification(stub)
                });

            // Module identifications are left out, so only whole devices are replaced here and not
            // the modules below them.
            var childrenStubs = deviceStubsWithIdentification
                .Where(c => c.identification != null && !(c.identification is IModuleIdentification))
                .Select(c => c.stub);

            foreach (var childStub in childrenStubs)
            {
                var parentIdentification = CodeBase.DeviceHelper.GetParentDeviceIdentification(childStub);  // parent === plc in terms of this recursive method
                var childIdentification = CodeBase.DeviceHelper.GetDeviceIdentification(childStub);
                // Example: a child under a parent that the new PLC accepts is offered only
                // versions the relationship allows, the highest one first.
                var newIdentificationForChild = GetNewestDeviceIdentificationForChild(
                    newPlcDeviceIdentification,
                    parentIdentification,
                    childIdentification);

                // A child without any suitable description stays as it is; the others are replaced
                // one at a time through the same replace path as the PLC.
                if (newIdentificationForChild != null)
                {
                    this.UpdateNonNextoDeviceObject(childStub, newIdentificationForChild);
                }
            }
        }

        /// <summary>
        /// Updates only one device.
        /// </summary>
        /// <param name="oldPlcDeviceStub">The plc device reference.</param>
        /// <param name="newIdentification">The new device identification.</param>
        private void UpdatePlcNonNextoDeviceObject(IMetaObjectStub oldPlcDeviceStub, IDeviceIdentification newIdentification)
        {
            // Attributes and the diagnosis flag are captured before the replace and written back
            // afterwards, so values set on the old PLC carry over to the new one.
            var masterToolAttributes = GetMasterToolAttributes(oldPlcDeviceStub);
            bool enableDiagnosisForDevices = AP.TargetHelper.GetEnableDiagnosisForDevices(oldPlcDeviceStub);

            this.UpdateNonNextoDeviceObject(oldPlcDeviceStub, newIdentification);

            this.UpdateMasterToolAttributes(masterToolAttributes, oldPlcDeviceStub);
            AP.TargetHelper.SetEnableDiagnosisForDevices(oldPlcDeviceStub, enableDiagnosisForDevices);
        }

        /// <summary>
        /// Gets the newest device identification for child, based on the relationship between plc and parent.
        /// </summary>
        /// <param name="plcIdentification">The plc device identification.</param>
        /// <param name="parentIdentification">The parent device identification.</param>
        /// <param name="childIdentificaiton">The child device identification.</param>
        /// <returns>The newest device identification for child.</returns>
        private static IDeviceIdentification GetNewestDeviceIdentificationForChild(IDeviceIdentification plcIdentification, IDeviceIdentification parentIdentification, IDeviceIdentification childIdentificaiton)
        {
            // Looks up the relationship between the PLC and the child's parent; its presence
            // decides whether candidates are filtered by the rules of that relationship.
            var deviceRelationship = AP.DeviceConstraintsService.GetDeviceRelationship(plcIdentification, parentIdentification);
            if (deviceRelationship != null)
            {
                // If parent-child relationship exists return the newest device identification, otherwise return null
                return GetDeviceIdentificationsFromRepository(childIdentificaiton.Type, childIdentificaiton.Id)
                             .Where(i => deviceRelationship.MatchChild(i))
                             .OrderByDescending(i => i.Version, new DeviceVersionComparer())
                             .FirstOrDefault();
            }
            else
            {
                // Without a relationship the newest description for the child's own type and id is
                // taken, with no parent filtering.
                return CoDeSysDeviceHelper.GetNewestDeviceIdentification(childIdentificaiton.Type, childIdentificaiton.Id);
            }
        }

        /// <summary>
        /// Gets the device identifications from repository.
        /// </summary>
        /// <returns>Device identifications from repository.</returns>
        private static IEnumerable<IDeviceIdentification> GetDeviceIdentificationsFromRepository(int expectedType, string expectedId)
        {
            // OfType skips repository entries that are not device descriptions; a match needs the
            // exact type and an id accepted by IsMatch with an empty module id.
            return AP.DeviceRepository.GetAllDevices().OfType<IDeviceDescription>()
                                                      .Select(devdesc => new { devdesc, identification = devdesc.DeviceIdentification })
                                                      .Where(c => c.identification.Type == expectedType)
                                                      .Where(c => CodeBase.DeviceHelper.IsMatch(c.identification, expectedId, string.Empty))
                                                      .Select(c => c.identification);
        }

        /// <summary>
        /// Gets the newest device description.
        /// </summary>
        /// <param name="devObject">The current device.</param>
        /// <returns>Newest device description.</returns>
        private static IDeviceDescription GetNewestDeviceDescription(IDeviceObject devObject)
        {
            // Every repository entry is cast to a device description before filtering; ordering
            // uses the same version comparer as the rest of this class.
            var devDescs = AP.DeviceRepository.GetAllDevices().Cast<IDeviceDescription>();
            var comparer = new DeviceVersionComparer();
            string deviceId = devObject.DeviceIdentification.Id;
            // Matches by id only, ignoring case and type. Returns null when the repository has no
            // description with this id.
            return devDescs.Where(devDesc => devDesc.DeviceIdentification.Id.Equals(deviceId, StringComparison.OrdinalIgnoreCase))
                .OrderBy(devDesc => devDesc.DeviceIdentification.Version, comparer).LastOrDefault();
        }

        /// <summary>
        /// Update the device object.
        /// </summary>
        /// <param name="targetObjectGuid">The Guid value of the target.</param>
        /// <param name="targetDeviceType">The target device type.</param>
        /// <param name="targetDeviceId">The target device id.</param>
        /// <param name="targetDeviceVersion">The target device version.</param>
        /// <param name="project">The active project.</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1305:SpecifyIFormatProvider",
            Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1307:SpecifyStringComparison",
            Justification = "TODO: Fix and remove this when possible.")]
        public void UpdateDeviceProject(Guid targetObjectGuid, int targetDeviceType, string targetDeviceId, string targetDeviceVersion, IProject project, bool isNoUICommand = false)
        {
            // Resolves the application that owns the target object, then the target (bus) device,
            // whose identification is read before anything is replaced.
            IMetaObjectStub application = Finder.GetApplicationFrom(Stubber.ToStub(project, targetObjectGuid));
            IMetaObjectStub bus = AP.NextoSystem.GetTargetDeviceFrom(application);
            IDeviceIdentification oldCpuIdentification = Devicer.GetDeviceIdentification(bus);

            // Newest PLC description with the same id as the current bus; used further on only for
            // the endianness warning.
            IDeviceIdentification newCpuIdentification = GetUpdatedDeviceIdentificationFromRepo(oldCpuIdentification);
            // This is the CPU as it was before the update; its connectors and sub-object guids are
            // the source for the values saved below.
            IDeviceObject cpu = AP.NextoSystem.GetCpuDeviceFrom(bus).To<IDeviceObject>();

            // Redundancy information is read before the replace, because the device it is derived
            // from changes during the update.
            RedundancyInfoEnum redundancyInfo = RedundancyHelper.GetRedundancyInfoFrom(bus);

            // Captured now because the redundancy object may be exported and removed below; later
            // steps call Exists() on this reference before using it.
            ObjectRef redundancyRef = GetRedundancyObjectFrom(application);

            // Asked before the libraries and the redundancy object are changed below, so declining
            // leaves them as they were. In no-UI mode the update goes ahead even when connectors
            // would be lost. ShowMissingConnectorsDialog also returns true there without prompting.
            bool updateAllowed = CheckCpuUpdateRestrictions(targetDeviceId, targetDeviceVersion, isNoUICommand) || isNoUICommand;
            // Declining leaves the project exactly as it was; none of the changes below have
            // started yet.
            if (!updateAllowed)
            {
                return;
            }

            // Library swaps run in one modify-and-save pass on the application's library manager:
            // each listed library, when present, is removed and an entry whose name starts with
            // '#' is added in its place.
            EditorHelper.TryModifyAndSaveObject(
                Finder.GetLibManFrom(application),
                editor =>
                {
                    if (LibraryHelper.HasLibrary(editor, "SysTime"))
                    {
                        // SysTime is removed with an extra "System" argument, unlike the other two
                        // removals.
                        LibraryHelper.RemoveLibrary(editor, "SysTime", "System");
                        LibraryHelper.AddLibrary(editor, "#SysTime");
                    }

                    if (LibraryHelper.HasLibrary(editor, "NextoPID"))
                    {
                        LibraryHelper.RemoveLibrary(editor, "NextoPID");
                        LibraryHelper.AddLibrary(editor, "#NextoPID");
                    }

                    if (LibraryHelper.HasLibrary(editor, "LibPlcStandard"))
                    {
                        LibraryHelper.RemoveLibrary(editor, "LibPlcStandard");
                        LibraryHelper.AddLibrary(editor, "#NextoStandard");
                    }
                });

            // Removes the VF init POU and GVL of the project before the devices are replaced.
            FunctionBlocks.ExecuteAllVFInitLanguageModelProvider.RemoveVFInitPouAndGvl(project.Handle);

            /* Verify and Export RedundancyObject Configuration if UpdatingProject*/
            if (redundancyInfo == RedundancyInfoEnum.NextoCpu)
            {
                // From here on every object added to any project is checked, and redundancy
                // objects are passed to UpdateRedundancyObject.OnObjectAdded; the handler is
                // registered on every call of this method.
                AP.ObjectMgr.ObjectAdded += new ObjectEventHandler(this.ObjectMgr_ObjectAdded);
                if (redundancyRef.Exists())
                {
                    // The object is read rather than modified; its existence is confirmed again by
                    // guid before exporting.
                    IMetaObject redundancyObjectToModify = AP.ObjectMgr.GetObjectToRead(project.Handle, redundancyRef.ObjectGuid);
                    if ((redundancyObjectToModify != null) && AP.ObjectMgr.ExistsObject(project.Handle, redundancyObjectToModify.ObjectGuid))
                    {
                        // The configuration is exported before the object is removed, and it is
                        // imported again after the update below. An object not exported is kept.
                        if (UpdateRedundancyConfiguration.ExportRedundancyConfiguration(redundancyObjectToModify))
                        {
                            AP.ObjectMgr.RemoveObject(project.Handle, redundancyObjectToModify.ObjectGuid);
                        }
                    }
                }
            }

            // Reads the IO bindings of the old CPU's direct children now, because after the
            // replace these mappings would reflect the new device. A read failure leaves the
            // stored list empty.
            MigrationIoMapping migrationIoMapping = new MigrationIoMapping();
            migrationIoMapping.ReadData(project.Handle, cpu.MetaObject.SubObjectGuids);

            /* Verify and export CPU Configuration if UpdatingProject*/
            IParameterSet hostParameterSetCom1 = null, hostParameterSetCom2 = null, hostParameterSetNet1 = null, hostParameterSetNet2 = null, hostParameterSetIntegrated = null,
                hostParameterSetNet3 = null, hostParameterSetNet4 = null, hostParameterSetNet5 = null, hostParameterSetNet6 = null;

            // Keeps the host parameter set of each old explicit connector, keyed by visible name,
            // as the source for values copied back after the replace. Names not listed are
            // ignored; both integrated IO names share one slot, and the later connector wins.
            foreach (IExplicitConnector conn in ParameterHelper.GetExplicitConnectors(cpu))
            {
                switch (conn.VisibleInterfaceName)
                {
                    case "COM 1":
                        hostParameterSetCom1 = conn.HostParameterSet;
                        break;
                    case "COM 2":
                        hostParameterSetCom2 = conn.HostParameterSet;
                        break;
                    case "NET 1":
                        hostParameterSetNet1 = conn.HostParameterSet;
                        break;
                    case "NET 2":
                        hostParameterSetNet2 = conn.HostParameterSet;
                        break;
                    case "NET 3":
                        hostParameterSetNet3 = conn.HostParameterSet;
                        break;
                    case "NET 4":
                        hostParameterSetNet4 = conn.HostParameterSet;
                        break;
                    case "NET 5":
                        hostParameterSetNet5 = conn.HostParameterSet;
                        break;
                    case "NET 6":
                        hostParameterSetNet6 = conn.HostParameterSet;
                        break;
                    case "Integrated I/O":
                    case "I/O and Fast I/O":
                        hostParameterSetIntegrated = conn.HostParameterSet;
                        break;
                    default:
                        break;
                }
            }

            if (updateAllowed)
            {
                // Opens the wait form; the bar starts at whatever value SetProgress last stored.
                OpenWaitForm();

                // IsUpdating and GuidInUpdating now identify the target as the object being
                // replaced, for listeners reacting during the replace.
                isUpdating = true;
                guidInUpdating = targetObjectGuid;
                // Replaces the PLC itself through UpdatePlcDeviceObject, which keeps its
                // attributes and diagnosis flag.
                this.UpdatePlcDeviceObject(
                    project.Handle,
                    targetObjectGuid,
                    targetDeviceType,
                    targetDeviceId,
                    targetDeviceVersion);
                SetProgress(OneThird);

                bool add = cpu.DeviceIdentification.Version == "1.0.0.2";

                // The stub of the replaced target object; the CPU is looked up from it inside
                // UpdateCpuFrom, and the later cleanup steps receive it as the reference.
                IMetaObjectStub cpuStub = Stubber.ToStub(project.Handle, targetObjectGuid);
                // The CPU identification is chosen for cluster redundancy only in the NextoCpu
                // redundancy case.
                UpdateCpuFrom(cpuStub, (redundancyInfo == RedundancyInfoEnum.NextoCpu));

                // Warns, without blocking, when the byte order differs between the current device
                // and the newest PLC description with the same id.
                CheckCpuEndiannessChange(cpuStub, newCpuIdentification);

                // Moves common CAN and Ethernet children of the new CPU's explicit connectors
                // under proper fieldbus devices.
                UpdateCommonConnectorsChildrenFrom(cpuStub);

                SetProgress(OneThird);

                // Loads the CPU object again by its guid, so newCpu reflects the replaced device,
                // while cpu still holds the state read before the update.
                IDeviceObject newCpu = Stubber.ToStub(cpu).To<IDeviceObject>();

                // set cpu in redundancy pool configuration
                RedundancyHelper.SetPrimaryCpu(project.Handle, cpu.MetaObject.ObjectGuid);
                
                // Redundant CPU case: the master tool connector parameter 2231369739 is set to
                // "True" on the CPU, then the first non-primary CPU is replaced as well.
                if (redundancyInfo == RedundancyInfoEnum.RedundantCpu)
                {
                    var masterConnector = ParameterHelper.GetMasterToolConnector(cpu);
                    if (masterConnector != null)
                    {
                        var masterEditor = new DeviceEditor(cpu.MetaObject);
                        masterEditor[masterConnector.ConnectorId, 2231369739L, null, true] = bool.TrueString;
                        masterEditor.Save(true);
                    }

                    UpdateCpuRedundant(project.Handle);
                }

                // Update children
                List<IDeviceObject> profibusIdToUpdate = new List<IDeviceObject>();
                // Walks the target device's tree children first and root last. Stubs are fetched
                // lazily as the loop advances, so nodes visited later are read after earlier
                // replacements.
                foreach (var child in GetAllObjectsAsStubFromLeavesToGivenRoot(
                    CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, cpu.MetaObject.ObjectGuid).ProjectHandle,
                    CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, cpu.MetaObject.ObjectGuid).ObjectGuid))
                {
                    IMetaObject objectChild = (IMetaObject)child;
                    IDeviceDescription devDescAux = null;
                    if (objectChild != null)
                    {
                        // Connectors and other non-device nodes give null here and fall through to
                        // the explicit-connector branch.
                        IDeviceObject device = CoDeSysDeviceHelper.GetDevice(project.Handle, objectChild.ObjectGuid);
                        if (device != null)
                        {
                            // Bus master devices take the newest description with the same id,
                            // regardless of category or version order.
                            bool isTargetDevice = Evsatro.Devices.DeviceData.Configuration.FindDevice(device.MetaObject) is DeviceData.BaseBusMasterData;
                            // Devices carrying category 43000 are excluded from the generic
                            // version search below.
                            bool haveExchangeAreaInstalled = DeviceCategories.HasCategory(device.DeviceInfo.Categories, 43000);

                            if (isTargetDevice)
                            {
                                IDeviceDescription devDescCpu = GetNewestDeviceDescription(device);

                                if (devDescCpu != null)
                                {
                                    // Both the in-progress guid and ConfigGuid point at this bus
                                    // master while it is replaced.
                                    guidInUpdating = objectChild.ObjectGuid;
                                    ConfigGuid = objectChild.ObjectGuid;
                                    UpdateDeviceObject(project.Handle, objectChild.ObjectGuid, devDescCpu.DeviceIdentification.Type, devDescCpu.DeviceIdentification.Id, null, devDescCpu.DeviceIdentification.Version);
                                    SetProgress(OneThird);
                                }
                            }
                            else if (device.DeviceIdentification.Id != targetDeviceId && device.DeviceIdentification.Id != EmptyId && !isTargetDevice && !haveExchangeAreaInstalled)
                            {
                                // Candidates must pass a filter built from the device's first
                                // category and carry the same id.
                                IDeviceCatalogueFilter filter = new VeltebexDeviceFilter(device.DeviceInfo.Categories[0]);

                                var devices = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>().GetAllDevices();
                                IDeviceDescription newestDevDesc = null;
                                Version largerVersion = null;

                                foreach (IDeviceDescription dev in devices)
                                {
                                    // For a generic profibus module every candidate is skipped, so
                                    // newestDevDesc stays null and UpdateNextoOrFieldbusDevice
                                    // returns without changes.
                                    if (dev.DeviceIdentification.Id != device.DeviceIdentification.Id || !filter.Match(dev) || ProfibusHelper.IsProfibusGenericModule(device))
                                    {
                                        continue;
                                    }

                                    Version currentRevision;
                                    Version devRevision;

                                    // Profibus slaves and modules compare revisions derived by
                                    // ProfibusHelper; all other devices parse the version strings.
                                    if (ProfibusHelper.IsProfibusSlave(device.DeviceInfo.Categories) || ProfibusHelper.IsProfibusModule(device.DeviceInfo.Categories))
                                    {
                                        currentRevision = ProfibusHelper.GetProfibusRevision(device.DeviceIdentification);
                                        devRevision = ProfibusHelper.GetProfibusRevision(dev.DeviceIdentification);
                                    }
                                    else
                                    {
                                        // Parsing happens per candidate; an unparsable version on
                                        // either side nulls both values, and that candidate is
                                        // skipped.
                                        try
                                        {
                                            currentRevision = new Version(device.DeviceIdentification.Version);
                                            devRevision = new Version(dev.DeviceIdentification.Version);
                                        }
                                        catch
                                        {
                                            currentRevision = null;
                                            devRevision = null;
                                        }
                                    }
                                    
                                    if (devRevision != null && currentRevision != null && devRevision > currentRevision && (largerVersion == null || devRevision >= largerVersion))
                                    {
                                        // Verify if document device has the custom connectors, case association with this devices changes in previous versions, for example Eth.. DeviceX2 vs Default 
                                        var customDevDesc = GetCustomDevDesc(Stubber.ToStub(device), dev);

                                        // The candidate becomes the choice only when
                                        // GetCustomDevDesc accepts it; otherwise the previous
                                        // choice is kept. largerVersion still advances, so with
                                        // current 1.0 and candidates 1.2 (rejected) then 1.1
                                        // (accepted), 1.1 fails the comparison and nothing is
                                        // chosen.
                                        newestDevDesc = customDevDesc != null ? dev : newestDevDesc;
                                        newestDevDesc = (newestDevDesc != null) ? newestDevDesc : devDescAux;

                                        largerVersion = devRevision;
                                    }
                                }

                                // Replaces the device, or its nearest non-module ancestor, with
                                // the chosen description; a null choice changes nothing.
                                this.UpdateNextoOrFieldbusDevice(device, newestDevDesc, project.Handle);

                                // Add the master profibus in the list to update the profibus Id
                                if (ProfibusHelper.IsProfibusMaster(device.DeviceInfo.Categories))
                                {
                                    profibusIdToUpdate.Add(device);
                                }

                                // Profibus parameter updates are attempted for every device
                                // handled in this branch, whether or not a newer description was
                                // found.
                                Profibus.UpdateProfibusParameters.TryUpdate(device);
                            }
                        }
                        else if (objectChild.Object is IExplicitConnector)
                        {
                            // Each explicit connector node visited triggers a pass over all
                            // explicit connectors of the new CPU, copying the saved values back by
                            // visible name.
                            foreach (IExplicitConnector connector in ParameterHelper.GetExplicitConnectors(newCpu))
                            {
                                switch (connector.VisibleInterfaceName)
                                {
                                    case "COM 1":
                                        if (hostParameterSetCom1 != null)
                                        {
                                            // Old values are copied over the new connector first,
                                            // then UpdateComConnector corrects enumeration values
                                            // the new device no longer allows.
                                            CommonCode.ReplaceValuesOfAllParameters(connector.HostParameterSet, hostParameterSetCom1);
                                        }

                                        this.UpdateComConnector(connector);
                                        break;
                                    case "COM 2":
                                        if (hostParameterSetCom2 != null)
                                        {
                                            CommonCode.ReplaceValuesOfAllParameters(connector.HostParameterSet, hostParameterSetCom2);
                                        }

                                        this.UpdateComConnector(connector);
                                        break;
                                    case "NET 1":
                                        if (hostParameterSetNet1 != null)
                                        {
                                            CommonCode.ReplaceValuesOfAllParameters(connector.HostParameterSet, hostParameterSetNet1);
                                        }

                                        // The old set is also passed when it is null, which tells
                                        // UpdateEthConnector that the old CPU had no connector
                                        // with this name.
                                        UpdateEthConnector(newCpu, connector, hostParameterSetNet1);
                                        break;
                                    case "NET 2":
                                        if (hostParameterSetNet2 != null)
                                        {
                                            CommonCode.ReplaceValuesOfAllParameters(connector.HostParameterSet, hostParameterSetNet2);
                                        }

                                        UpdateEthConnector(newCpu, connector, hostParameterSetNet2);
                                        break;
                                    case "NET 3":
                                        if (hostParameterSetNet3 != null)
                                        {
                                            CommonCode.ReplaceValuesOfAllParameters(connector.HostParameterSet, hostParameterSetNet3);
                                        }

                                        UpdateEthConnector(newCpu, connector, hostParameterSetNet3);
                                        break;
                                    case "NET 4":
                                        if (hostParameterSetNet4 != null)
                                        {
                                            CommonCode.ReplaceValuesOfAllParameters(connector.HostParameterSet, hostParameterSetNet4);
                                        }

                                        UpdateEthConnector(newCpu, connector, hostParameterSetNet4);
                                        break;
                                    case "NET 5":
                                        if (hostParameterSetNet5 != null)
                                        {
                                            CommonCode.ReplaceValuesOfAllParameters(connector.HostParameterSet, hostParameterSetNet5);
                                        }

                                        UpdateEthConnector(newCpu, connector, hostParameterSetNet5);
                                        break;
                                    case "NET 6":
                                        if (hostParameterSetNet6 != null)
                                        {
                                            CommonCode.ReplaceValuesOfAllParameters(connector.HostParameterSet, hostParameterSetNet6);
                                        }

                                        UpdateEthConnector(newCpu, connector, hostParameterSetNet6);
                                        break;
                                    case "Integrated I/O":
                                    case "I/O and Fast I/O":
                                        if (hostParameterSetIntegrated != null)
                                        {
                                            // The same twelve ids that UpdateExplicitConnectors
                                            // copies from the new device description after each
                                            // replace; skipping them here keeps those new values
                                            // instead of overwriting them with the old ones.
                                            var excludeParameterIds = new long[]
                                            {
                                                2147483648L,
                                                2147483904L,
                                                2147484160L,
                                                2147484416L,
                                                2147484672L,
                                                2147484928L,
                                                2147485184L,
                                                2147485440L,
                                                2147485568L,
                                                2147485696L,
                                                2147485824L,
                                                2147485952L
                                            };
                                            CommonCode.ReplaceValuesOfAllParameters(
                                                connector.HostParameterSet,
                                                hostParameterSetIntegrated,
                                                excludeParameterIds);
                                        }

                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }

                // Every cleanup step in this block is skipped when CancelUpdate is set;
                // UpdateRedundancy and the reset of IsUpdating below still run.
                if (!cancelUpdate)
                {
                    if (profibusIdToUpdate.Count > 0)
                    {
                        // Profibus masters gathered during the loop are updated in one call.
                        ProfibusHelper.UpdateProfibusIdentifications(profibusIdToUpdate);
                    }

                    // Redundant version
                    if (redundancyInfo == RedundancyInfoEnum.NextoCpu)
                    {
                        // In this case cpu is reloaded from the project, so the steps below that
                        // use cpu see the replaced device; in the other cases cpu still holds the
                        // object read before the update.
                        cpu = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);

                        Editor editor = new Editor(cpu.MetaObject);
                        IConnector masterToolConnector = ParameterHelper.GetMasterToolConnector(cpu);
                        // A missing parameter is skipped; otherwise the value written is
                        // bool.ToString() of true, which is "True".
                        IParameter masterToolParameter = masterToolConnector.HostParameterSet.GetParameter(2231369733L);
                        if (masterToolParameter != null)
                        {
                            ParameterHelper.SetParameter(true.ToString(), editor, masterToolParameter);
                        }

                        IParameter aggregatedServiceFirmwareVersionParameter = masterToolConnector.HostParameterSet.GetParameter(2231369741L);
                        if (aggregatedServiceFirmwareVersionParameter != null)
                        {
                            string major = Key.SoftwareInformation.CurrentVersion.Version.Major.ToString(CultureInfo.InvariantCulture);
                            string minor = Key.SoftwareInformation.CurrentVersion.Version.Minor.ToString(CultureInfo.InvariantCulture);
                            string build = Key.SoftwareInformation.CurrentVersion.Version.Build.ToString(CultureInfo.InvariantCulture);
                            string revision = Key.SoftwareInformation.CurrentVersion.Version.Revision.ToString(CultureInfo.InvariantCulture);

                            ParameterHelper.SetParameter(major, editor, aggregatedServiceFirmwareVersionParameter, "Major");
                            ParameterHelper.SetParameter(minor, editor, aggregatedServiceFirmwareVersionParameter, "Minor");
                            ParameterHelper.SetParameter(build, editor, aggregatedServiceFirmwareVersionParameter, "Build");
                            ParameterHelper.SetParameter(revision, editor, aggregatedServiceFirmwareVersionParameter, "Revision");
                        }

                        // The editor is saved before a fresh writable copy of the CPU is taken
                        // below, so the removal acts on the saved state.
                        editor.Save(true);

                        // Update parameters of Master Tool DeviceX2
                        IMetaObject masterToolDeviceUpdated = AP.ObjectMgr.GetObjectToModify(CoDeSysDeviceHelper.GetCpuDevice(project.Handle).MetaObject);
                        
                        if (masterToolDeviceUpdated.Object is IDeviceObject)
                        {
                            foreach (IConnector conec in ((IDeviceObject)masterToolDeviceUpdated.Object).Connectors)
                            {
                                // The parameter 2147483793 is removed from every connector of the
                                // CPU that still has it.
                                if (ParameterHelper.GetConnectorParameter(2147483793L, conec) != null)
                                {
                                    conec.HostParameterSet.RemoveParameter(2147483793L);
                                }
                            }
                        }

                        AP.ObjectMgr.SetObject(masterToolDeviceUpdated, true, null);
                        GC.Collect();
                        SetProgress(OneThird);

                        if (redundancyInfo == RedundancyInfoEnum.NextoCpu)
                        {
                            // Imports the redundancy configuration that was exported before the
                            // redundancy object was removed.
                            UpdateRedundancyConfiguration.ImportRedundancyConfiguration();
                        }

                        /* Make invisible the redundancy object after the update */
                        if (redundancyRef.Exists())
                        {
                            // The redundancy object is committed even when it turns out not to be
                            // a redundancy object, in which case nothing was changed.
                            IMetaObject redundancyObj = AP.ObjectMgr.GetObjectToModify(redundancyRef.ProjectHandle, redundancyRef.ObjectGuid);
                            if (redundancyObj.Object != null)
                            {
                                if (redundancyObj.Object is IRedundancyObject)
                                {
                                    ((IRedundancyObject)redundancyObj.Object).LocatedHidden = true;
                                }
                            }

                            AP.ObjectMgr.SetObject(redundancyObj, true, null);
                        }
                    }

                    if (add)
                    {
                        bool isDirty = false;
                        IMetaObject metaDeviceCpu = AP.ObjectMgr.GetObjectToModify(CoDeSysDeviceHelper.GetCpuDevice(project.Handle).MetaObject);

                        var devCpu = (IDeviceObject)metaDeviceCpu.Object;
                        // The SOE element is reset to "0" when present; the commit passes whether
                        // anything changed.
                        var dataElementSOE = GetSoeDataElementFromDevice(devCpu);
                        if (dataElementSOE != null)
                        {
                            dataElementSOE.Value = "0";
                            isDirty = true;
                        }

                        foreach (IConnector connector in devCpu.Connectors)
                        {
                            if (ParameterHelper.GetConnectorParameter(2147483793L, connector) != null)
                            {
                                connector.HostParameterSet.RemoveParameter(2147483793L);
                                isDirty = true;
                            }
                        }

                        AP.ObjectMgr.SetObject(metaDeviceCpu, isDirty, null);
                    }

                    // Each PLC in the application that the import service does not report as
                    // imported is updated; when the import service is absent, ip is null and the
                    // test ip?.IsObjectImported(...) != true passes for every PLC.
                    foreach (IMetaObjectStub plcInProject in Finder.GetPlcDevicesFrom(application))
                    {
                        var ip = SafetySupport.Plugin.AP.ObjectsImported;

                        if (ip?.IsObjectImported(plcInProject) != true)
                        {
                            // Both updates run inside one modify-and-save of the PLC device.
                            AP.EditorHelper.TryModifyAndSaveDevice(plcInProject, editorDevice =>
                            {
                                this.UpdateRevisionNumberOfTheSlaveParameter(editorDevice);
                                this.UpdateCpuExplicitConnectorsParameters(cpu, editorDevice, migrationIoMapping);
                            });

                            // Sets the export flag when the PLC carries either of two device ids.
                            var device = Devicer.GetDeviceIdentification(plcInProject)?.Id;
                            if (device.Equals(NX6010.DeviceIdentificationId) || device.Equals(NX6020.DeviceIdentificationId))
                            {
                                _conditionGenerateInExport = true;
                            }
                        }
                    }

                    // The remaining steps run in a fixed order on the target stub, the project or
                    // the application: legacy-code event, parameter updaters, integrated IO GVL
                    // removal, requested removals, digital IO POU removal, special-variables
                    // event, GVL removal for compact PLCs, diagnostic parameter removal, and file
                    // renaming.
                    ResolveLegacyCode(cpuStub);

                    ExecuteAllParameterUpdaters(cpuStub);

                    this.RemoveIntegratedIoGvl(project);

                    this.RemoveObjects(cpuStub);

                    this.RemoveUpdateDigitalIO(project, cpu);

                    this.UpdateSpecialVariables(cpuStub);

                    this.RemoveInappropriateGVLs(application);

                    this.RemoveDiagnosticParameter(application);

                    UpdateExportedVariablesFile();
                }

                // Runs even when the update was cancelled, clearing the redundancy object's
                // compile flag.
                this.UpdateRedundancy(redundancyRef);

                isUpdating = false;
                // The form is closed and dropped, so the next update opens a new one.
                CloseWaitForm();
            }

        }

        private static ObjectRef GetRedundancyObjectFrom(IMetaObjectStub referenceStub)
        {
            IMetaObjectStub redundancyStub = Finder.GetApplicationChildFrom<IRedundancyObject>(referenceStub);
            // With no redundancy object under the application the default ObjectRef is returned.
            return redundancyStub == null ? default(ObjectRef) : ObjectRef.ToObjectRef(redundancyStub);
        }

        private void UpdateExportedVariablesFile()
        {
            // Uses the folder of the primary project file; Directory.Exists is false for a null
            // path, so a path without a folder part ends the method.
            string projectPath = System.IO.Path.GetDirectoryName(AP.Engine.Projects.PrimaryProject.Path);
            if (!Directory.Exists(projectPath))
            {
                return;
            }

            var oldNameParam = Strings.ExportImportOnlineVarsService_OldFileNameExportedVariables;
            var FileExtension = Strings.ExportImportOnlineVarsService_FileExtension;

            var files = Directory.GetFiles(projectPath);

            foreach (var fileName in files)
            {
                var file = Path.GetFileName(fileName);
                // Contains is an ordinal, case-sensitive test, so a name containing the old
                // file-name text and not yet the extension anywhere gets the extension appended: a
                // file named A becomes A followed by the extension.
                if (file.Contains(oldNameParam) && !file.Contains(FileExtension))
                {
                    var newFileName = file + FileExtension;

                    var newFilePath = Path.Combine(projectPath, newFileName);

                    // An existing target is left alone, so running the update twice does not fail
                    // on File.Move.
                    if (!File.Exists(newFilePath))
                    {
                        File.Move(fileName, newFilePath);
                    }
                }
            }
        }

        private void UpdateRedundancy(ObjectRef redundancyRef)
        {
            if (redundancyRef.Exists())
            {
                AP.EditorHelper.TryModifyAndSave<IRedundancyObject2>(redundancyRef, this.UpdateRedundancy);
            }
        }

        private void UpdateRedundancy(IEditorObject<IRedundancyObject2> redundancyEditor)
        {
            // The object is first read without write access, so a writable copy is requested only
            // when the flag actually needs clearing.
            IRedundancyObject2 redundancyObject = redundancyEditor.GetObject(writeAccess: false);
            if (redundancyObject.WriteSubsequentFlagOnlyBeforeCompile)
            {
                redundancyEditor.GetObject(writeAccess: true).WriteSubsequentFlagOnlyBeforeCompile = false;
            }
        }

        private void UpdateRevisionNumberOfTheSlaveParameter(IEditorDevice editorDevice)
        {
            // Resets the revision-number parameter 1074796547 of the master tool connector to its
            // default value; a PLC without it is left untouched.
            IConnector connector = ParameterHelper.GetMasterToolConnector(editorDevice.GetObject(writeAccess: false));
            IParameter8 revisionNumberOfTheSlaveParameter = ParameterHelper.GetConnectorParameter(
                1074796547L,
                connector);

            if (revisionNumberOfTheSlaveParameter != null)
            {
                editorDevice.TrySetValue(
                    revisionNumberOfTheSlaveParameter.DefaultValue,
                    connector.ConnectorId,
                    1074796547L);
            }
        }

        private void UpdateCpuExplicitConnectorsParameters(
            IDeviceObject oldCpuDevObject,
            IEditorDevice newCpuDevEditor,
            MigrationIoMapping migrationIoMapping)
        {
            // Only devices with category 43000 are handled; any other PLC returns at once.
            var newCpuDevObject = newCpuDevEditor.GetObject(writeAccess: false);
                 
            if (!DeviceCategories.HasCategory(newCpuDevObject.DeviceInfo.Categories, 43000))
            {
                return;
            }

            // Works on the primary project, regardless of the project the editor belongs to.
            int projectHandle = AP.PrimaryProject.Handle;
            VeltebexDeviceFilter filter = new VeltebexDeviceFilter(43000);
            var devices = AP.DeviceRepository.GetAllDevices();
            IDeviceDescription newestExplConnDevDesc = null;

            // find the device in rep
            foreach (IDeviceDescription dev in devices)
            {
                // Searches the repository for the description with the same id and exact version
                // string; when several match, the last one wins.
                if (filter.Match(dev) &&
                    dev.DeviceIdentification.Id == newCpuDevObject.DeviceIdentification.Id &&
                    dev.DeviceIdentification.Version == newCpuDevObject.DeviceIdentification.Version)
                {
                    newestExplConnDevDesc = dev;
                }
            }

            foreach (Guid childrenGuid in newCpuDevObject.MetaObject.SubObjectGuids)
            {
                IMetaObjectStub childObject = AP.ObjectMgr.GetMetaObjectStub(projectHandle, childrenGuid);

                // The object type is checked on the stub before loading a writable copy, so only
                // explicit connectors are loaded for writing.
                if (typeof(IExplicitConnector).IsAssignableFrom(childObject.ObjectType))
                {
                    IMetaObject metaChildDevice = AP.ObjectMgr.GetObjectToModify(projectHandle, childrenGuid);
                    var explConnector = metaChildDevice.Object as IExplicitConnector;

                    if ((explConnector != null) && explConnector.IsExplicit)
                    {
                        // Syncs the project connector with the description connector of the same
                        // ConnectorId. Example: old ids {1, 2, 3} and new ids {2, 3, 4} give 4
                        // added with its default value and 1 removed unless IsParameterMappingIo
                        // keeps it.
                        foreach (IConnector connDevice in newestExplConnDevDesc.Connectors)
                        {
                            if (explConnector.ConnectorId == connDevice.ConnectorId)
                            {
                                // add new parameters in old connector
                                foreach (IParameter newpara in connDevice.HostParameterSet)
                                {
                                    bool paramExist = false;
                                    foreach (IParameter oldpara in explConnector.HostParameterSet)
                                    {
                                        if (oldpara.Id == newpara.Id)
                                        {
                                            paramExist = true;
                                        }
                                    }

                                    if (!paramExist)
                                    {
                                        // New parameters copy the description's name, access
                                        // rights for both sides, channel type and parameter type,
                                        // then take its default value.
                                        explConnector.HostParameterSet.AddParameter(
                                            newpara.Id,
                                            newpara.VisibleName,
                                            newpara.GetAccessRight(isPlcSide: true),
                                            newpara.GetAccessRight(isPlcSide: false),
                                            newpara.ChannelType,
                                            (newpara as IParameter10).ParamType);

                                        explConnector.HostParameterSet.GetParameter(
                                            newpara.Id).Value = newpara.DefaultValue;
                                    }
                                }

                                // remove old parameters that no longer exist in the explicit connector
                                IList<long> parametersToRemove = new List<long>();
                                foreach (IParameter oldpara in explConnector.HostParameterSet)
                                {
                                    bool paramExist = false;
                                    foreach (IParameter newpara in connDevice.HostParameterSet)
                                    {
                                        if (oldpara.Id == newpara.Id)
                                        {
                                            paramExist = true;
                                        }
                                    }

                                    if (!paramExist)
                                    {
                                        parametersToRemove.Add(oldpara.Id);
                                    }
                                }

                                if (parametersToRemove.Count > 0)
                                {
                                    foreach (long newParam in parametersToRemove)
                                    {
                                        /* The parameters of mapping IOs cannot be deleted here because:
                                         * - In the original migration procedure for older versions of MasterTool, static mapping IOs exist in the visual DLL after the modules scan procedure is called.
                                         * - However, in newer versions of MasterTool (like the XP325 device V1000.2.99.74), the project update procedure
                                         *   is supposed to import the IO mapping file (xml) after UpdateExplicitConnectorsParameters procedure is called.
                                         *   So, in this method, when the project is migrated is visually manipulated by the solution and executes the need steps of migration.
                                        */
                                        if (!IsParameterMappingIo(newParam))
                                        {
                                            explConnector.HostParameterSet.RemoveParameter(newParam);
                                        }
                                    }
                                }

                                parametersToRemove.Clear();
                            }
                        }
                    }

                    // The connector is committed as changed even when no description connector
                    // matched its ConnectorId.
                    AP.ObjectMgr.SetObject(explConnector.MetaObject, true, null);

                    // Update on base on a passed element by the CPU, create inside the function the Integrated IO objects and update the values
                    if ((explConnector.MetaObject.Name == "Integrated I/O") || (explConnector.MetaObject.Name == "I/O and Fast I/O"))
                    {
                        // Stored IO mappings are written only when the CPU id actually changed and
                        // the new id is one of the four listed devices.
                        if (oldCpuDevObject.DeviceIdentification.Id != newCpuDevObject.DeviceIdentification.Id)
                        {
                            if (newCpuDevObject.DeviceIdentification.Id == XP300.DeviceIdentificationId ||
                                newCpuDevObject.DeviceIdentification.Id == XP315.DeviceIdentificationId ||
                                newCpuDevObject.DeviceIdentification.Id == XP325.DeviceIdentificationId ||
                                newCpuDevObject.DeviceIdentification.Id == XP340.DeviceIdentificationId)
                            {
                                // Recreates the mappings read before the replace as bindings of
                                // this new connector.
                                migrationIoMapping.UpdateData(explConnector.MetaObject, newCpuDevObject.DeviceIdentification.Id);
                            }
                        }
                    }
                }
            }

            // Sets the bar to 33, whatever it showed before.
            SetProgress(OneThird);
        }

        /// <summary>
        /// Update a Nexto or Fieldbus Device not Core. Verify for Nexto or Fieldbus Master/Module/... if the stub have revision different and GSD case the parameters Configuration Data apply the changes and for Nexto apply the changes in Id.
        /// </summary>
        /// <param name="currentDevObj">The selected device object of actual project.</param>
        /// <param name="newestDevDesc">The new device object installed in the repository as newest version.</param>
        /// <param name="projectHandle">The Handle od the project based on the project structure.</param>
        private void UpdateNextoOrFieldbusDevice(IDeviceObject currentDevObj, IDeviceDescription newestDevDesc, int projectHandle)
        {
            if (newestDevDesc == null)
            {
                return;
            }

            IDeviceIdentification devIdentification = newestDevDesc.DeviceIdentification;
            // Versions are compared as strings, so any textual difference counts as a change.
            bool isVersionChanged = currentDevObj.DeviceIdentification.Version != devIdentification.Version;
            bool isModbus = ModbusHelper.IsModbus(currentDevObj);

            // If currentDevObj is correctly updated don't do nothing
            if (!isVersionChanged && !isModbus)
            {
                return;
            }

            // A module is never replaced on its own; its nearest ancestor that is not a module is
            // replaced instead.
            IDeviceObject deviceToUpdate = this.GetCorrectDeviceToUpdate(currentDevObj, projectHandle);
            if (deviceToUpdate == null)
            {
                return;
            }

            // Marks the device about to be replaced for listeners during the command.
            guidInUpdating = deviceToUpdate.MetaObject.ObjectGuid;

            if (isModbus)
            {
                this.UpdateVeltebexModbusDevices(deviceToUpdate, newestDevDesc, projectHandle);
                return;
            }

            // Gsd case
            if (Profibus.ProfibusPonto.UpdateSlaveDpPonto.TryUpdateOldProfibusPonto(currentDevObj, devIdentification))
            {
                return;
            }

            // Default case
            UpdateDeviceObject(projectHandle, deviceToUpdate.MetaObject.ObjectGuid, devIdentification.Type, devIdentification.Id, moduleId: null, version: devIdentification.Version);
        }

        /// <summary>
        /// Gets the correct device to update. Device or module.
        /// </summary>
        /// <param name="deviceObject">The current device.</param>
        /// <param name="projectHandle">The current project handle.</param>
        private IDeviceObject GetCorrectDeviceToUpdate(IDeviceObject deviceObject, int projectHandle)
        {
            // Climbs through parent guids while the object is a module: a module under a module
            // under a slave yields the slave.
            while (deviceObject.DeviceIdentification is IModuleIdentification)
            {
                deviceObject = Stubber.ToStub(projectHandle, deviceObject.MetaObject.ParentObjectGuid).To<IDeviceObject>();
            }

            return deviceObject;
        }

        /// <summary>
        /// Updates Veltebex Modbus Devices to new version and restore channels configuration and mapping.
        /// </summary>
        /// <param name="currentDevObj">The current module.</param>
        /// <param name="newestDevDesc">The device description.</param>
        /// <param name="projectHandle">The project handle.</param>
        private void UpdateVeltebexModbusDevices(IDeviceObject currentDevObj, IDeviceDescription newestDevDesc, int projectHandle)
        {
            // Store modbus config and mapping in order to restore after firmware update
            List<KeyValuePair<string, string>> modbusConfigMappingChannels = new List<KeyValuePair<string, string>>();
            // Captures, before the replace, parameter 10 of every channel connector two levels
            // down, as pairs of channel name and value.
            foreach (Guid deviceChildGuid in currentDevObj.MetaObject.SubObjectGuids)
            {
                IDeviceObject deviceChildObj = CoDeSysDeviceHelper.GetDevice(projectHandle, deviceChildGuid);
                if (deviceChildObj == null)
                {
                    continue;
                }

                foreach (Guid channelGuid in deviceChildObj.MetaObject.SubObjectGuids)
                {
                    IDeviceObject deviceChannelObj = CoDeSysDeviceHelper.GetDevice(projectHandle, channelGuid);
                    if (deviceChannelObj == null)
                    {
                        continue;
                    }

                    foreach (IConnector connector in deviceChannelObj.Connectors)
                    {
                        IParameter parameter = ParameterHelper.GetConnectorParameter(10, connector);
                        if (parameter != null)
                        {
                            modbusConfigMappingChannels.Add(new KeyValuePair<string, string>(
                                deviceChannelObj.MetaObject.Name, parameter.Value));
                        }
                    }
                }
            }

            // Update modbus to new version
            UpdateDeviceObject(projectHandle, currentDevObj.MetaObject.ObjectGuid, newestDevDesc.DeviceIdentification.Type, newestDevDesc.DeviceIdentification.Id, moduleId: null, version: newestDevDesc.DeviceIdentification.Version);
            SetProgress(OneThird);

            // Update modbus channels (restore modbus config and mapping)
            foreach (Guid deviceChildGuid in currentDevObj.MetaObject.SubObjectGuids)
            {
                IDeviceObject deviceChildObj = CoDeSysDeviceHelper.GetDevice(projectHandle, deviceChildGuid);
                if (deviceChildObj == null)
                {
                    continue;
                }

                IModuleIdentification originalModuleIdentfication = deviceChildObj.DeviceIdentification as IModuleIdentification;

                guidInUpdating = deviceChildObj.MetaObject.ObjectGuid;
                // Each child keeps its own type, id and module id but takes the new device's
                // version.
                UpdateDeviceObject(projectHandle, deviceChildObj.MetaObject.ObjectGuid, deviceChildObj.DeviceIdentification.Type, deviceChildObj.DeviceIdentification.Id, originalModuleIdentfication?.ModuleId, newestDevDesc.DeviceIdentification.Version);
                SetProgress(TwoThirds);

                foreach (Guid deviceChannelGuid in deviceChildObj.MetaObject.SubObjectGuids)
                {
                    IDeviceObject deviceChannelObj = CoDeSysDeviceHelper.GetDevice(projectHandle, deviceChannelGuid);
                    if (deviceChannelObj == null)
                    {
                        continue;
                    }

                    IModuleIdentification originalChannelModuleIdentfication = deviceChannelObj.DeviceIdentification as IModuleIdentification;

                    guidInUpdating = deviceChannelObj.MetaObject.ObjectGuid;
                    // Channels are replaced in the same way, one at a time, with the in-progress
                    // guid pointing at each.
                    UpdateDeviceObject(projectHandle, deviceChannelObj.MetaObject.ObjectGuid, deviceChannelObj.DeviceIdentification.Type, deviceChannelObj.DeviceIdentification.Id, originalChannelModuleIdentfication?.ModuleId, newestDevDesc.DeviceIdentification.Version);

                    // Restore previous channel config and mapping
                    IMetaObject metaDeviceChild = AP.ObjectMgr.GetObjectToModify(projectHandle, deviceChannelObj.MetaObject.ObjectGuid);
                    foreach (IConnector connector in ((IDeviceObject)metaDeviceChild.Object).Connectors)
                    {
                        IParameter parameter = ParameterHelper.GetConnectorParameter(10, connector);
                        if (parameter != null)
                        {
                            // Values are restored by channel name: a channel named Ch1 saved with
                            // "5" gets "5" back. When names repeat, the last matching pair wins.
                            foreach (KeyValuePair<string, string> kvp in modbusConfigMappingChannels)
                            {
                                if (deviceChannelObj.MetaObject.Name == kvp.Key)
                                {
                                    parameter.Value = kvp.Value;
                                }
                            }
                        }
                    }

                    // Progress alternates between 66 for each child and 33 for each channel, since
                    // SetProgress assigns rather than adds.
                    AP.ObjectMgr.SetObject(metaDeviceChild, true, null);
                    SetProgress(OneThird);
                }
            }
        }

        private void ObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
        {
            // Only redundancy objects are forwarded; every other added object is ignored.
            if (Stubber.ToStub(e.ProjectHandle, e.ObjectGuid).IsType<IRedundancyObject>())
            {
                UpdateRedundancyObject.OnObjectAdded(sender, e);
            }
        }

        /// <summary>
        /// Updates only one device.
        /// </summary>
        /// <param name="projectHandle">Handle of project</param>
        /// <param name="objectGuid">The Guid value of the target to be updated</param>
        /// <param name="deviceType">The new device type.</param>
        /// <param name="deviceId">The new device identification.</param>
        /// <param name="version">The device version.</param>
        private void UpdatePlcDeviceObject(int projectHandle, Guid objectGuid, int deviceType, string deviceId, string version)
        {
            IMetaObjectStub plcStub = Stubber.ToStub(projectHandle, objectGuid);
            // Attributes and the diagnosis flag are saved before the replace and restored after
            // it, as in UpdatePlcNonNextoDeviceObject, but this path also runs the before-update
            // actions, the import checks and the explicit connector sync of UpdateDeviceObject.
            var masterToolAttributes = GetMasterToolAttributes(plcStub);
            bool enableDiagnosisForDevices = AP.TargetHelper.GetEnableDiagnosisForDevices(plcStub);

            UpdateDeviceObject(projectHandle, objectGuid, deviceType, deviceId, null, version);

            this.UpdateMasterToolAttributes(masterToolAttributes, plcStub);
            AP.TargetHelper.SetEnableDiagnosisForDevices(plcStub, enableDiagnosisForDevices);
        }

        private static void CheckCpuEndiannessChange(IMetaObjectStub plcDeviceStub, IDeviceIdentification deviceIdentificationToUpdate)
        {
            // Without a stub or a target identification no comparison is made.
            if (plcDeviceStub == null || deviceIdentificationToUpdate == null)
            {
                return;
            }

            const string SettingPath = "codegenerator\\Motorola Byte Order";

            // Reads the byte-order setting from the target settings of the given identification
            // and compares it with the value the current device stub yields.
            var targetSettings = AP.TargetSettingsMgr.Settings.GetTargetSettingsById(deviceIdentificationToUpdate);
            var oldBigEndian = AP.TargetSettingsProvider.GetSetting(SettingPath).GetBoolValue(targetSettings);
            var currentBigEndian = AP.TargetSettingsMgr.GetSettingBooleanValueFrom(plcDeviceStub, SettingPath);

            // A difference only shows a warning; the update carries on either way. One of two
            // texts is chosen by the OEM customization flag.
            if (currentBigEndian != oldBigEndian)
            {
                string message = ProductOEMCustomization.IsWelderaElectronics ? 
                        Strings.CpuEndiannessChangeWarningMessageFENRATRATools : Strings.CpuEndiannessChangeWarningMessageVeltebex;

                AP.Engine.MessageService.Warning(message);
            }
        }

        /// <summary>
        /// Gets the newest IDeviceIdentification from repository suitable for the given IDevice.
        /// </summary>
        /// <param name="deviceIdentification">The device identification to compare do.</param>
        /// <returns>Result IDeviceIdentification.</returns>
        private IDeviceIdentification GetUpdatedDeviceIdentificationFromRepo(IDeviceIdentification deviceIdentification)
        {
            // A null identification gives null, which makes the endianness check return early.
            if (deviceIdentification == null)
            {
                return null;
            }

            // Get the device description based on the identification
            return GetPlcDeviceIdentificationsFromRepository(deviceIdentification.Id)
                             .OrderByDescending(i => i.Version, new DeviceVersionComparer())
                             .FirstOrDefault();
        }

        /// <summary>
        /// Gets the device identifications from repository.
        /// </summary>
        /// <returns>Device identifications from repository.</returns>
        private IEnumerable<IDeviceIdentification> GetPlcDeviceIdentificationsFromRepository(string expectedId)
        {
            return AP.DeviceRepository.GetAllDevices().OfType<IDeviceDescription>()
                                                      .Select(deviceDescription => new { deviceDescription, identification = deviceDescription.DeviceIdentification })
                                                      .Where(c => c.identification.Id == expectedId && Devicer.IsPlcDevice(c.identification))
                                                      .Select(c => c.identification);
        }

        /// <summary>
        /// Gets a custom DevDesc according to a stub. The default devDesc can have different configuration according to a stub / document, depending on the TAG version. Fieldbus devices without visibility change in Differ.cs must be added here. To update a fieldbus device, the differ must be visible
        /// </summary>
        /// <param name="stub">The stub to be analysed.</param>
        /// <param name="devDesc">The current stub container.</param>
        /// <returns>Parameterized devDes according to a stub.</returns>
        private static IDeviceDescription GetCustomDevDesc(IMetaObjectStub stub, IDeviceDescription devDesc)
        {
            // Checks four connector patterns in order and the first one the stub has decides. When
            // the stub has that connector, the candidate is returned only if it also has the
            // matching one; otherwise null rejects it.
            if (EthernetIPHelper.HasCustomConnector(stub, 120, "0000 1016", 120, "Nexto.EIP_DEVICE"))
            {
                // verify if it has the same configuration as the devDesc
                if (!EthernetIPHelper.HasConnectorInDevDesc(devDesc, 120, "0000 1016", "Nexto.EIP_DEVICE"))
                {
                    return null;
                }

                return devDesc;
            }

            if (EthernetIPHelper.HasCustomConnector(stub, 102, "0000 1016", 102, "Nexto.EIP_ADAPTER"))
            {
                // verify if it has the same configuration of the newest devDesc
                if (!EthernetIPHelper.HasConnectorInDevDesc(devDesc, 102, "0000 1016", "Nexto.EIP_ADAPTER"))
                {
                    return null;
                }

                return devDesc;
            }

            if (EthernetIPHelper.HasCustomConnector(stub, 100, "0000 100B", 100, "Nexto.EIP_DEVICE"))
            {
                if (!EthernetIPHelper.HasConnectorInDevDesc(devDesc, 100, "0000 100B", "Nexto.EIP_DEVICE"))
                {
                    return null;
                }

                return devDesc;
            }

            // In this pattern the stub is checked with two different module type numbers, while
            // the description is checked with the second one only.
            if (EthernetIPHelper.HasCustomConnector(stub, 85, "0000 0002", 80, "Nexto.PN_INTERFACE"))
            {
                if (!EthernetIPHelper.HasConnectorInDevDesc(devDesc, 80, "0000 0002", "Nexto.PN_INTERFACE"))
                {
                    return null;
                }

                return devDesc;
            }

            // A stub with none of the patterns accepts every candidate.
            return devDesc;
        }

        #region Special Treatments

        /// <summary>
        /// Determines if a parameter is IO mapping.
        /// </summary>
        /// <param name="parameterId">Parameter to be analysed.</param>
        /// <returns>.t</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        private static bool IsParameterMappingIo(long parameterId)
        {
            // XP3xx Digital Input Mapping
            if (parameterId >= 2147485440L &&
                    parameterId < 2147485568L)
            {
                return true;
            }

            // XP3xx Digital Output Mapping
            if (parameterId >= 2147485568L &&
                    parameterId < 2147485696L)
            {
                return true;
            }

            // CPU Analog Input Mapping
            if (parameterId >= 2147485696L &&
                 parameterId < 2147485824L)
            {
                return true;
            }

            // CPU Analog Output Mapping
            if (parameterId >= 2147485824L &&
                 parameterId < 2147485952L)
            {
                return true;
            }

            // CPU RTD Input Mapping
            if (parameterId >= 2147485952L &&
                 parameterId < 2147486080L)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Updates the common com connector.
        /// </summary>
        /// <param name="connector">The connector.</param>
        private void UpdateComConnector(IExplicitConnector connector)
        {
            // Parameter 1 of the connector decides the fixed values set at the end; it and five
            // other parameters are checked for stale enumeration values.
            IParameter8 comParameter = ParameterHelper.GetConnectorParameter(1, connector);
            List<IParameter> combosConnector = new List<IParameter>
            {
                comParameter,
                ParameterHelper.GetConnectorParameter(4, connector),
                ParameterHelper.GetConnectorParameter(2, connector),
                ParameterHelper.GetConnectorParameter(5, connector),
                ParameterHelper.GetConnectorParameter(3, connector),
                ParameterHelper.GetConnectorParameter(7, connector)
            };

            combosConnector.ForEach(param =>
            {
                // An enumeration whose current visible name is no longer among the allowed values
                // falls back to its default value; other parameters are not touched.
                if (param.IsEnumeration)
                {
                    var allowedValues = (param as IEnumerationDataElement).EnumerationValues.Select(value => value.VisibleName);
                    string currentValue = param.EnumerationValue.VisibleName;
                    if (!allowedValues.Contains(currentValue))
                    {
                        param.Value = param.DefaultValue;
                    }
                }
            });

            // When parameter 1 is "0" or "1", parameter 6 becomes "3" and parameters 12 and 13
            // become "0"; only for "0" is parameter 10 also reset to "0".
            if (comParameter.Value == "0" || comParameter.Value == "1")
            {
                IParameter8 param1 = ParameterHelper.GetConnectorParameter(6, connector);
                IParameter8 param2 = ParameterHelper.GetConnectorParameter(12, connector);
                IParameter8 param3 = ParameterHelper.GetConnectorParameter(13, connector);
                IParameter8 searchParameter = ParameterHelper.GetConnectorParameter(10, connector);

                param1.Value = "3";
                param2.Value = "0";
                param3.Value = "0";

                if (comParameter.Value == "0")
                {
                    searchParameter.Value = "0";
                }
            }
        }

        /// <summary>
        /// Updates the ethernet connector.
        /// </summary>
        /// <param name="cpuDevice">The device cpu.</param>
        /// <param name="newEthConnector">The new ethernet connector.</param>
        /// <param name="oldEthParameters">The old ethernet connector parameters.</param>
        private static void UpdateEthConnector(IDeviceObject cpuDevice, IExplicitConnector newEthConnector, IParameterSet oldEthParameters)
        {
            // Reads the validation options for this connector of the given CPU.
            var validationOption = EthernetValidationOptionsFactory.Create(cpuDevice, newEthConnector);
            bool isAlwaysEnabled = validationOption.HasFlag(EthernetValidationOptions.AlwaysEnabled);
            bool hasParameterNotUpdated = oldEthParameters == null;
            // Parameter 16 is set to "True" only when the connector must always be enabled and the
            // old CPU had no connector with this name to copy from.
            if (isAlwaysEnabled && hasParameterNotUpdated)
            {
                ParameterHelper.GetConnectorParameter(16, newEthConnector).Value = bool.TrueString;
            }
        }
        #endregion Special Treatments

        #region IEC Objects Manipulation

        /// <summary>
        /// Sets a parameter to the right value by first reading its content.
        /// </summary>
        /// <param name="value">The boolean value to be set</param>
        /// <param name="deviceEditor">The device editor containing the parameter</param>
        /// <param name="selectConnector">The selector of the connector to modify</param>
        /// <param name="parameterId">The parameter to be read / modified</param>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        private static void SetBooleanParameterValue(bool value, DeviceEditor deviceEditor, Func<IConnector, bool> selectConnector, long parameterId)
        {
            // Get parameter
            IParameter param = deviceEditor.GetParameter(selectConnector, parameterId, false);

            // A missing parameter is left alone; otherwise it is first read without write access.
            if (param != null)
            {
                // Get the current value content of the parameter
                bool checkFailed = false;
                bool result = false;

                // bool.TryParse ignores case, so "TRUE" and "true" both parse; an empty or other
                // text counts as failed and forces a write.
                if (!bool.TryParse(param.Value, out result))
                {
                    checkFailed = true;
                }

                // Write access is taken only when needed. Example: stored "FALSE" with value true
                // writes "TRUE"; stored "TRUE" with value true writes nothing.
                if (value != result || checkFailed)
                {
                    // Get the parameter again, this time it has write access
                    param = deviceEditor.GetParameter(selectConnector, parameterId, true);
                    param.Value = value.ToString().ToUpperInvariant();
                }
            }
        }

        #endregion IEC Objects Manipulation

        /// <summary>
        /// Updates the configuration task.
        /// </summary>
        /// <param name="project">The working project.</param>
        private static void UpdateConfigurationTask(IProject project)
        {
            // Works on the active application and its first child that is a task configuration;
            // without one nothing changes.
            IMetaObjectStub profileBasedAppStub = AP.ObjectMgr.GetMetaObjectStub(
                project.Handle,
                project.ActiveApplication);

            ITaskConfigObject taskConfigObject = (from childGuid in profileBasedAppStub.SubObjectGuids
                                                  let childStub = AP.ObjectMgr.GetMetaObjectStub(project.Handle, childGuid)
                                                  where typeof(ITaskConfigObject).IsAssignableFrom(childStub.ObjectType)
                                                  let child = childStub.To<ITaskConfigObject>()
                                                  select child).FirstOrDefault();

            if (taskConfigObject != null)
            {
                // The "Configuration" task is matched case-insensitively, so "configuration" also
                // counts as existing.
                ITaskObject existingConfigTask = (from ITaskObject task in taskConfigObject.Tasks
                                                  where StringComparer.OrdinalIgnoreCase.Equals(task.Name, "Configuration")
                                                  select task).FirstOrDefault();

                bool shouldCreateConfigurationTask = ProjectProfileHelper.ShouldCreateConfigurationTaskFrom(profileBasedAppStub);

                // Creates the task only when the profile asks for it and none exists; removes an
                // existing one when the profile no longer asks for it.
                if (shouldCreateConfigurationTask && existingConfigTask == null)
                {
                    IMetaObject newTask = CoDeSysDeviceHelper.CreateAndAddObjectToProject(
                        ObjectGuids.TaskObjectFactoryGuid,
                        Array.Empty<string>(),
                        project.Handle,
                        taskConfigObject.MetaObject.ObjectGuid,
                        "Configuration",
                        null).MetaObject;

                    ITaskObject configTaskToModify = null;
                    try
                    {
                        configTaskToModify = (ITaskObject)newTask.GetModifyCopy().Object;
                        // The interval is 5000 µs on a high-performance PLC and 4000 µs otherwise,
                        // with priority 4 and watchdog off.
                        configTaskToModify.Interval = CoDeSysDeviceHelper.IsHighPerformancePlc(profileBasedAppStub) ? "5000" : "4000";
                        configTaskToModify.Priority = "4";
                        configTaskToModify.Watchdog.Enabled = false;
                        configTaskToModify.IntervalUnit = "µs";

                        // The task name is "Configuration", so the POU called is
                        // "Configuration.EtherCAT_Task", inserted as the first call of the task.
                        string newName = configTaskToModify.Name + ".EtherCAT_Task";
                        IPouObject pou = configTaskToModify.CreatePOU(newName);
                        pou.Comment = newName;
                        configTaskToModify.POUs.Insert(0, pou);
                    }
                    finally
                    {
                        // The new task is committed even when one of the settings above throws.
                        AP.ObjectMgr.SetObject(configTaskToModify.MetaObject, true, null);
                    }
                }
                else if (!shouldCreateConfigurationTask && existingConfigTask != null)
                {
                    IMetaObject existingConfigTaskObject = existingConfigTask.MetaObject;
                    AP.ObjectMgr.RemoveObject(
                        existingConfigTaskObject.ProjectHandle,
                        existingConfigTaskObject.ObjectGuid);
                }
            }
        }

        /// <summary>
        /// Gets all objects as stub from the given root to the leaves.
        /// </summary>
        /// <param name="projectHandle">The handle of project</param>
        /// <param name="objectGuid">The Guid of the parent object.</param>
        /// <returns>Result IMetaObject.</returns>
        [Obsolete("MULTI-TARGET. Use IMetaObjectStub.GetDescendants()")]
        private static IEnumerable<IMetaObjectStub> GetAllObjectsAsStubFromLeavesToGivenRoot(int projectHandle, Guid objectGuid)
        {
            // Post-order walk: for a root R with children A (holding A1) and B it yields A1, A, B,
            // R. An unknown guid yields a single null.
            IMetaObjectStub objectStub = AP.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
            if (objectStub != null)
            {
                foreach (Guid childGuid in objectStub.SubObjectGuids)
                {
                    foreach (var child in GetAllObjectsAsStubFromLeavesToGivenRoot(projectHandle, childGuid))
                    {
                        yield return child;
                    }
                }
            }

            yield return objectStub;
        }

        /// <summary>
        /// Open form to wait for updating.
        /// </summary>
        private static void OpenWaitForm()
        {
            // Only one form exists at a time; a second open while one is showing does nothing.
            if (waitForm == null)
            {
                waitForm = new WaitForm();
                waitForm.Show(
                    AP.FrameForm.Handle,
                    string.Format(CultureInfo.InvariantCulture, Strings.ProjectUpdate_WaitToUpdating, ProductOEMCustomization.Name),
                    Strings.ProjectUpdate_WaitTitle);
                SetWaitFormProgress();
            }
        }

        /// <summary>
        /// Close form to wait for updating.
        /// </summary>
        private static void CloseWaitForm()
        {
            if (waitForm != null)
            {
                // The form is closed with a delay and the reference is cleared at once.
                waitForm.CloseDelayed();
                waitForm = null;
            }
        }

        /// <summary>
        /// Set the value on progress bar of wait form.
        /// </summary>
        private static void SetWaitFormProgress()
        {
            if (waitForm != null)
            {
                // The stored double is truncated to int: 33.33 shows as 33.
                waitForm.ProgressBar = (int)currentWaitFormProgress;
            }
        }

        /// <summary>
        /// Set the value on progress bar of wait form.
        /// </summary>
        /// <param name="value">Value to add on progress bar.</param>
        private static void SetProgress(double value)
        {
            // Replaces the stored value instead of adding to it, then refreshes the form if it is
            // open.
            currentWaitFormProgress = value;
            SetWaitFormProgress();
        }

        /// <summary>
        /// Gets the soe data element from device.
        /// </summary>
        /// <param name="devCpu">Object device of the cpu.</param>
        /// <returns>Return the element or null.</returns>
        private static IDataElement GetSoeDataElementFromDevice(IDeviceObject devCpu)
        {
            // The first connector holding parameter 2147484930 decides; its sub-element
            // SOE_SERVICE_ENABLE_DISABLE is returned, or null when no connector has the parameter.
            IDataElement dataElementSOE = null;
            foreach (IConnector connector in devCpu.Connectors)
            {
                if (connector != null)
                {
                    var hostParam = connector.HostParameterSet.GetParameter(2147484930L);
                    if (hostParam != null)
                    {
                        dataElementSOE =
                            hostParam.SubElements["SOE_SERVICE_ENABLE_DISABLE"];
                        break;
                    }
                }
            }

            return dataElementSOE;
        }

        #region Common Connectors

        /// <summary>
        /// Update the common com connector children. It only affects communication devices. Check from connector interface
        /// </summary>
        /// <param name="referenceStub">The reference stub.</param>
        private static void UpdateCommonConnectorsChildrenFrom(IMetaObjectStub referenceStub)
        {
            // Every explicit connector of the reference stub is offered to both handlers; each
            // returns unless the connector has its own module type.
            foreach (IMetaObjectStub connStub in NextoDeviceHelper.GetExplicitConnectorsFrom(referenceStub))
            {
                UpdateCommonCanChildren(connStub);
                UpdateCommonNetChildren(connStub);
            }
        }

        /// <summary>
        /// Update the common CAN connector children. 
        /// </summary>
        /// <param name="connStub">The connector stub.</param>
        private static void UpdateCommonCanChildren(IMetaObjectStub connStub)
        {
            if (!Devicer.IsExplicitConnector(connStub, 15))
            {
                return;
            }

            // The baud rate is copied only when a new CAN fieldbus device was created on the
            // connector.
            if (UpdateCommonConnectorsChildren(connStub, CanBus.DeviceLook, "Common.CANbus"))
            {
                UpdateCanBaudRate(connStub);
            }
        }

        /// <summary>
        /// Update the common NET connector children.
        /// </summary>
        /// <param name="connStub">The connector stub.</param>
        private static void UpdateCommonNetChildren(IMetaObjectStub connStub)
        {
            if (!Devicer.IsExplicitConnector(connStub, 60000))
            {
                return;
            }

            UpdateCommonConnectorsChildren(connStub, EthernetAdapter.DeviceLook, "Common.Ethernet");
        }

        /// <summary>
        /// Update baud rate of common CAN connector.
        /// </summary>
        /// <param name="canConnector">The CAN connector.</param>
        private static void UpdateCanBaudRate(IMetaObjectStub canConnector)
        {
            IExplicitConnector canExplicitConnector = canConnector.To<IExplicitConnector>();
            // Copies parameter 0 of the connector to parameter 0 of the first CAN device below it;
            // a missing connector parameter or a missing device ends the method.
            IParameter8 canConnParameter = ParameterHelper.GetConnectorParameter(0, canExplicitConnector);
            if (canConnParameter == null)
            {
                return;
            }

            IDeviceObject canDevice = canConnector.GetChildren().FirstOrDefault(CanBus.DeviceLook.IsDevice).To<IDeviceObject>();
            if (canDevice == null)
            {
                return;
            }

            IConnector canChildConnector = ParameterHelper.GetConnector(canDevice, 15);
            IParameter8 canDevParameter = ParameterHelper.GetConnectorParameter(0, canChildConnector);
            // Writes only when the values differ.
            if (canDevParameter.Value != canConnParameter.Value)
            {
                canDevParameter.Value = canConnParameter.Value;
            }
        }

        /// <summary>
        /// Update the common connector children.
        /// </summary>
        /// <param name="connStub">The connector stub</param>
        /// <param name="fieldbusDevice">The lookup used to identify the fieldbus device.</param>
        /// <param name="connInterfaceName">The connector interface name.</param>
        /// <returns>True if a new fieldbus was created on the connector.</returns>
        private static bool UpdateCommonConnectorsChildren(IMetaObjectStub connStub, DeviceLook fieldbusDevice, string connInterfaceName)
        {
            // A null connector or one without children reports that no fieldbus was created.
            if ((connStub == null) || (connStub.SubObjectGuids.Length == 0))
            {
                return false;
            }

            int projectHandle = connStub.ProjectHandle;
            var projectStru = AP.GetProjectStructure(projectHandle);
            bool createdFieldbus = false;

            // Handles one child: a device carrying a child connector with the given interface name
            // is cut out and pasted under a fieldbus device; any other child is left in place.
            void ReplaceFieldbusWith(IMetaObjectStub deviceStub)
            {
                var objectIsFieldbusCommon = HasCommonInterfaceName(deviceStub, connInterfaceName);
                if (!objectIsFieldbusCommon)
                {
                    return;
                }

                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    IPSNode[] deviceNode = new[] { deviceStub.ToPSNode() };
                    IPSNode fieldbusNode = null;
                    
                    // Copy the device and cut it
                    projectStru.CopyToStream(deviceNode, ms, true);
                    projectStru.RemoveNodes(deviceNode);

                    // If no fieldbus device can be found or created, the device is pasted back on
                    // the connector it came from.
                    if (!TryCreateFieldbus(ref fieldbusNode))
                    {
                        // Paste the device back on the connector
                        ms.Seek(0, SeekOrigin.Begin);
                        connStub.ToPSNode().PasteFromStream(ms, null, null);
                        return;
                    }

                    // Paste the device
                    ms.Seek(0, SeekOrigin.Begin);
                    fieldbusNode.PasteFromStream(ms, null, null);
                }
                
                bool HasCommonInterfaceName(IMetaObjectStub stub, string interfaceName)
                {
                    if (!stub.IsType<IDeviceObject>())
                    {
                        return false;
                    }

                    return stub.To<IDeviceObject>().Connectors?.GetConnector(interfaceName, ConnectorRole.Child) != null;
                }

                bool TryCreateFieldbus(ref IPSNode fieldbusNode)
                {
                    // Reuses an existing fieldbus device on the connector, such as one created for
                    // an earlier child, before creating a new one.
                    fieldbusNode = fieldbusNode ?? GetCorrectFieldbusDevice() ?? CreateFieldbusDevice();
                    return fieldbusNode != null;
                }

                IPSNode GetCorrectFieldbusDevice()
                {
                    return connStub.GetChildren()
                        .Where(fieldbusDevice.IsDevice)
                        .Select(ConvertToPSNode)
                        .FirstOrDefault();
                }

                IPSNode CreateFieldbusDevice()
                {
                    // No repository description matching the lookup means no fieldbus device, and
                    // the device is restored.
                    var fieldbusIdentification = CoDeSysDeviceHelper.GetNewestDeviceIdentification(fieldbusDevice.IsDevice);
                    if (fieldbusIdentification == null)
                    {
                        return null;
                    }

                    try
                    {
                        // Adds the fieldbus device on the connector, like a new device was added by user interaction
                        var fieldbusGuid = Guid.NewGuid();
                        // The new device gets a fresh guid generated here, which is then used to
                        // find its node in the project structure.
                        CoDeSysDeviceHelper.CreateAndAddDeviceToProject(projectHandle, connStub.ObjectGuid, fieldbusIdentification, null, fieldbusGuid);
                        createdFieldbus = true;

                        return projectStru.FindNode(fieldbusGuid, true);
                    }
                    catch (AddObjectConstraintException)
                    {
                        return null;
                    }
                }

                IPSNode ConvertToPSNode(IMetaObjectStub stub)
                {
                    return stub.ToPSNode();
                }
            }

            // ToList takes a snapshot first, because children are removed and added while the loop
            // runs.
            connStub.GetChildren()
                .ToList()
                .ForEach(ReplaceFieldbusWith);

            return createdFieldbus;
        }

        #endregion

        private void UpdateCpuFrom(IMetaObjectStub referenceStub, bool isClusterRedundant)
        {
            // The CPU identification is derived from the PLC identification and whether the
            // cluster is redundant.
            IDeviceIdentification cpuIdentification = CoDeSysDeviceHelper.GetCpuIdentificationByPlc(Finder.GetPlcDeviceIdentificationFrom(referenceStub), isClusterRedundant);

            var cpuStub = AP.NextoSystem.GetCpuDeviceFrom(referenceStub);
            var projectHandle = cpuStub.ProjectHandle;
            var objectGuid = cpuStub.ObjectGuid;
            var cpuRef = new ObjectRef(projectHandle, objectGuid);

            guidInUpdating = objectGuid;
            // Replaces the CPU device, then refreshes its shape in the diagram view when one is
            // open.
            UpdateDeviceObject(projectHandle, objectGuid, cpuIdentification.Type, cpuIdentification.Id, null, cpuIdentification.Version);
            AP.DiagramEditorService.FindDiagramEditorViewFrom(referenceStub)?.UpdateDeviceShape(cpuRef);

            // Both steps run after the replace, so they work on the new CPU's parameters.
            UpdateEventsGrouping(cpuStub);
            UpdateRedundancyParameters(cpuStub);
        }

        /// <summary>
        /// Updates a cluster redundant CPU (which is any CPU except when it is selected to be the coordinator).
        /// </summary>
        /// <param name="projectHandle">The current project handle.</param>
        private static void UpdateCpuRedundant(int projectHandle)
        {
            // Takes the first device with category 43000 that is not the primary CPU; at most one
            // such device is replaced per call.
            var clusterRedundantDevice = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 43000)
                .Where(device => !RedundancyHelper.IsPrimaryCpu(projectHandle, device.MetaObject.ObjectGuid)) // Only updates redundant CPUs, never the coordinator one
                .FirstOrDefault();

            if (clusterRedundantDevice != null)
            {
                guidInUpdating = clusterRedundantDevice.MetaObject.ObjectGuid;
                UpdateDeviceObject(clusterRedundantDevice);
            }
        }

        /// <summary>
        /// Updates a device.
        /// </summary>
        /// <param name="deviceObject">The device to update.</param>
        private static void UpdateDeviceObject(IDeviceObject deviceObject)
        {
            // Uses the newest description for the device's current type and id; a device without
            // one is left unchanged.
            IDeviceDescription newestDevDesc = CoDeSysDeviceHelper.GetNewestDeviceDescription(deviceObject.DeviceIdentification.Type, deviceObject.DeviceIdentification.Id);
            if (newestDevDesc != null)
            {
                IDeviceIdentification deviceIdentification = newestDevDesc.DeviceIdentification;
                IModuleIdentification moduleIdentification = deviceIdentification as IModuleIdentification;
                int deviceType = deviceIdentification.Type;
                string deviceId = deviceIdentification.Id;
                // A module description contributes its module id, which UpdateDeviceObject passes
                // to the command as an extra argument.
                string moduleId = moduleIdentification?.ModuleId;
                string version = deviceIdentification.Version;

                var deviceObjectStub = Stubber.ToStub(deviceObject);
                UpdateDeviceObject(deviceObjectStub.ProjectHandle, deviceObjectStub.ObjectGuid, deviceType, deviceId, moduleId, version);
            }
        }

        /// <summary>
        /// Updates a device by tricking CoDeSys UI to firstly realize that the device was deleted (after all its predecessors were invisible) and, then, that it was inserted (as all of its successors, if existing).
        /// </summary>
        /// <param name="projectHandle">The handle of project.</param>
        /// <param name="objectGuid">The Guid value of the target.</param>
        /// <param name="deviceType">The new device type.</param>
        /// <param name="deviceId">The new device identification.</param>
        private static void UpdateDeviceObject(int projectHandle, Guid objectGuid, int deviceType, string deviceId, string moduleId, string version)
        {
            // Id and version are required; a null one throws before any action or suspension
            // happens.
            if (deviceId == null)
            {
                throw new ArgumentNullException(nameof(deviceId));
            }

            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            // The import service decides two cases: for one specific device id the device and its
            // first application descendant are suspended during the replace; any other device
            // already reported as imported is not replaced at all.
            var ip = SafetySupport.Plugin.AP.ObjectsImported;
            Guid[] objectsToPause = null;

            if (ip != null)
            {
                if (deviceId == NX3810.DeviceIdentificationId)
                {
                    // FirstOrDefault gives Guid.Empty when the device has no application
                    // descendant.
                    var identificationGuid = Stubber.ToStub(projectHandle, objectGuid).GetDescendants()
                        .Where(stub => typeof(IApplicationObject).IsAssignableFrom(stub.ObjectType))
                        .Select(stub => stub.ObjectGuid).FirstOrDefault();

                    objectsToPause = new Guid[] { objectGuid, identificationGuid };
                    ip.Suspend(objectsToPause);
                }
                else if (ip.IsObjectImported(projectHandle, objectGuid))
                {
                    // Object not updated
                    return;
                }
            }

            try
            {
                string[] parameters = null;
                // Registered actions run in registration order before the replace, each receiving
                // the handle and guid of the object about to change.
                foreach (BeforeUpdateDevice updateDevice in beforeUpdateDevices)
                {
                    if (updateDevice.Match(deviceType, deviceId))
                    {
                        updateDevice.Action.Invoke(projectHandle, objectGuid);
                    }
                }
                
                // With a module id the argument "-M=" plus the id is inserted before the guid:
                // module "M1" gives "-M=M1".
                if (moduleId != null)
                {
                    parameters = new string[]
                    {
                        projectHandle.ToString(CultureInfo.InvariantCulture),
                        deviceType.ToString(CultureInfo.InvariantCulture),
                        deviceId,
                        version,
                        "-M=" + moduleId,
                        objectGuid.ToString()
                    };
                }
                else
                {
                    parameters = new string[]
                    {
                        projectHandle.ToString(CultureInfo.InvariantCulture),
                        deviceType.ToString(CultureInfo.InvariantCulture),
                        deviceId,
                        version,
                        objectGuid.ToString()
                    };
                }

                ((ICommandManager2)AP.Engine.CommandManager).ExecuteCommand(
                    CodesysGuids.OriginalReplaceDeviceCommandGuid,
                    parameters);

                // After every replace the integrated IO connectors of the primary project's CPU
                // are synced again, whatever device was replaced.
                UpdateExplicitConnectors();
            }
            finally
            {
                // Objects suspended above are resumed even when an action or the command throws.
                if (objectsToPause != null)
                {
                    ip.Resume(objectsToPause);
                }
            }
        }

        private void UpdateMasterToolAttributes(Dictionary<string, string> masterToolAttributes, IMetaObjectStub plcStub)
        {
            
            // An empty snapshot skips loading the device for writing.
            if (masterToolAttributes.Count == 0)
            {
                return;
            }

            IDeviceObject plcDevice = AP.ObjectMgr.GetObject<IDeviceObject>(
                plcStub.ProjectHandle,
                plcStub.ObjectGuid,
                true);

            foreach (string key in masterToolAttributes.Keys)
            {
                // Keys from the snapshot overwrite the new device's attributes; attributes only
                // the new device has are kept.
                plcDevice.Attributes[key] = masterToolAttributes[key];
            }

            plcDevice.MetaObject.Save(true, null);
        }

        private Dictionary<string, string> GetMasterToolAttributes(IMetaObjectStub plcStub)
        {
            // Read without write access and copied into a dictionary, so the values survive the
            // replace of the device they came from.
            IDeviceAttributesCollection masterToolAttributes = AP.ObjectMgr8.GetObject<IDeviceObject>(plcStub.ProjectHandle, plcStub.ObjectGuid, false).Attributes;
            var masterToolsAttributesCollection = new Dictionary<string, string>();

            foreach (string key in masterToolAttributes)
            {
                masterToolsAttributesCollection[key] = masterToolAttributes[key];
            }

            return masterToolsAttributesCollection;
        }

        /// <summary>
        /// Updates the parameters that have been changed into new versions of Codesys explicit connectors.
        /// </summary>
        [SuppressMessage(
           "Microsoft.Design",
           "CA1031:DoNotCatchGeneralExceptionTypes",
           Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
           "Microsoft.Globalization",
           "CA1307:SpecifyStringComparison",
           Justification = "TODO: Fix and remove this when possible.")]
        private static void UpdateExplicitConnectors()
        {
            bool isCommit = false;
            // Only explicit connectors with these two visible names are synced, over the twelve
            // ids listed below.
            string[] explicitConnectorToUpdate = new string[] { "Integrated I/O", "I/O and Fast I/O" };
            long[] parameterIds = {2147483648, 2147483904, 2147484160, 2147484416, 2147484672, 2147484928,
                2147485184,2147485440, 2147485568, 2147485696, 2147485824, 2147485952 };

            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(AP.Engine.Projects.PrimaryProject.Handle);
            // Looks up the repository description for the CPU's current identification; without
            // one nothing is synced.
            var dev = AP.DeviceRepository.GetDevice(cpu.DeviceIdentification);

            if (dev != null)
            {
                var connectors = dev.Connectors.Cast<IConnector>().Where(connector => connector.IsExplicit && explicitConnectorToUpdate.Contains(connector.VisibleInterfaceName));

                foreach (var connector in connectors)
                {
                    // The change flag is reset for each connector, so each commit reports only its
                    // own changes.
                    isCommit = false;

                    var parameterSet = connector.HostParameterSet;

                    // The project connector with the same visible name is used; presence checks
                    // use the read object, while writes go to a writable copy of it.
                    var explicitProject =
                        ParameterHelper.GetExplicitConnectors(cpu)
                                                          .Where(
                                                              explicitCon =>
                                                                  (explicitCon.VisibleInterfaceName.Equals(connector.VisibleInterfaceName))).First();

                    var parameterSetToReplace = explicitProject.HostParameterSet;
                    var metaObject = AP.ObjectMgr.GetObjectToModify(explicitProject.MetaObject);

                    var parameterSetToBeReplaced =
                         (metaObject.Object as IConnector).HostParameterSet;

                    foreach (long parameterId in parameterIds)
                    {
                        // Only ids present in both the description and the project connector are
                        // copied.
                        if (parameterSet.Contains(parameterId) && parameterSetToReplace.Contains(parameterId))
                        {
                            IParameter parameterNewProject = parameterSet.GetParameter(parameterId);
                            IParameter parameterPrevProject = parameterSetToBeReplaced.GetParameter(parameterId);

                            // Walks structured parameters by sub-element identifier and copies
                            // leaf values. Example: description sub-element A = "1" and project A
                            // = "0" gives A = "1" and marks the commit.
                            void CommitParameters(IDataElement newpara, IDataElement oldpara)
                            {
                                if (newpara.HasSubElements)
                                {
                                    foreach (IDataElement pe in newpara.SubElements)
                                    {
                                        CommitParameters(pe, oldpara.SubElements[pe.Identifier]);
                                    }
                                }
                                else if (oldpara.Value != newpara.Value)
                                {
                                    isCommit = true;
                                    oldpara.Value = newpara.Value;
                                }
                            }
                            CommitParameters(parameterNewProject, parameterPrevProject);
                        }
                    }

                    AP.ObjectMgr.SetObject(metaObject, isCommit, null);
                }
            }
        }

        /// <summary>
        /// Gets the connector restrictions.
        /// </summary>
        /// <param name="nextCpuDevDesc">Device Description of next cpy.</param>
        /// <param name="connectorModuleType">The connector module type.</param>
        /// <param name="connectorAlwaysExist">If the connector always exist or not in the project.</param>
        /// <returns>Return a list of connector.</returns>
        private static List<string> GetConnectorRestrictions(IDeviceDescription nextCpuDevDesc, int connectorModuleType, bool connectorAlwaysExist)
        {
            // Names of the new CPU's connectors with the given module type, taken from its
            // description.
            List<string> connListDevDescNextCpu = new List<string>();
            foreach (IConnector conn in nextCpuDevDesc.Connectors)
            {
                if (conn.ModuleType == connectorModuleType)
                {
                    connListDevDescNextCpu.Add(conn.VisibleInterfaceName);
                }
            }

            List<string> connListCpuProject = new List<string>();
            // Names of the current project CPU's explicit connectors of the same type; without a
            // CPU the list stays empty.
            IDeviceObject cpuProject = CoDeSysDeviceHelper.GetCpuDevice(AP.Engine.Projects.PrimaryProject.Handle);

            if (cpuProject != null)
            {
                foreach (var conn in ParameterHelper.GetExplicitConnectors(cpuProject, connectorModuleType))
                {
                    connListCpuProject.Add(conn.VisibleInterfaceName);
                }
            }

            // The COM1 always have the connector
            List<string> connectorCommMessing = new List<string>();

            // With connectorAlwaysExist true and no connector of this type on the new CPU, nothing
            // is reported for it.
            if (connListDevDescNextCpu.Count > 0 || !connectorAlwaysExist)
            {
                // Names are reported only when the project has more connectors than the new CPU.
                // Example: project {COM 1, COM 2} and new {COM 1} gives COM 2; equal counts with
                // different names report nothing.
                if (connListCpuProject.Count > 0 && connListCpuProject.Count > connListDevDescNextCpu.Count)
                {
                    // Verify wich communications ports are missing in the target device(CPU), if it has more port then previews CPU, connector messing.
                    foreach (string conn in connListCpuProject)
                    {
                        if (!connListDevDescNextCpu.Contains(conn))
                        {
                            connectorCommMessing.Add(conn);
                        }
                    }
                }
            }

            return connectorCommMessing;
        }

        /// <summary>
        /// Remove IntegratedIO GVL used by this tool only.
        /// </summary>
        /// <param name="project">The project.</param>
        private void RemoveIntegratedIoGvl(IProject project)
        {
            var integratedIoGvlGuid = IoConnectorCommon.IntegratedIoGvlGuid;
            IPreventObjectModification preventModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();

            if (AP.ObjectMgr.ExistsObject(project.Handle, integratedIoGvlGuid))
            {
                // Modification protection is suspended for the GVL so that its removal goes
                // through.
                preventModification.Suspend(integratedIoGvlGuid);
                AP.ObjectMgr.RemoveObject(
                    project.Handle,
                    integratedIoGvlGuid);
            }
        }

        /// <summary>
        /// Remove UpdateDigitalIO POU and the Call to it in the MainPrG POU.
        /// </summary>
        /// <param name="project">The current project.</param>
        /// <param name="cpu">The cpu device of the project.</param>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1305:SpecifyIFormatProvider",
            Justification = "TODO: Fix and remove this when possible.")]
        private void RemoveUpdateDigitalIO(IProject project, IDeviceObject cpu)
        {
            // Applies only to one CPU id; every other CPU returns at once.
            if (cpu.DeviceIdentification.Id != NX5101.DeviceIdentificationId)
            {
                return;
            }

            // Remove POU
            IPreventObjectModification preventModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();
            string pouName = "UpdateDigitalIO";
            if (PouHelper.ExistsPou(project.Handle, pouName))
            {
                var pouGuid = PouHelper.GetPOUObject(pouName).MetaObject.ObjectGuid;
                // Suspends protection on the POU, removes it, then resumes protection for its
                // guid.
                preventModification.Suspend(pouGuid);

                AP.ObjectMgr.RemoveObject(project.Handle, pouGuid);
                preventModification.Resume(pouGuid);
            }

            // Remove method call
            string mainPrgPouName = "MainPrg";

            if (PouHelper.ExistsPou(project.Handle, mainPrgPouName))
            {
                IMetaObject pouMetaObject = PouHelper.GetPOUObject(mainPrgPouName).MetaObject;
                preventModification.Suspend(pouMetaObject.ObjectGuid);

                IPOUObject mainProj = (IPOUObject)AP.ObjectMgr.GetObjectToModify(pouMetaObject).Object;

                // Only structured text implementations are edited; another language gives null
                // text and only the commit runs.
                string codeInPou = (mainProj.Implementation as ISTImplementationObject)?.TextDocument?.Text;
                if (codeInPou != null && codeInPou.Contains($"{pouName}();"))
                {
                    // The call text is removed only where a line feed comes right before it,
                    // together with that line feed.
                    string strToReplace = $"\n{pouName}();";
                    (mainProj.Implementation as ISTImplementationObject).TextDocument.Text = codeInPou.Replace(strToReplace, string.Empty);
                }

                // MainPrg is committed and its protection resumed whether or not the call was
                // found.
                AP.ObjectMgr.SetObject(mainProj.MetaObject, true, null);
                preventModification.Resume(pouMetaObject.ObjectGuid);
            }
        }

        /// <summary>
        /// The method provide a complement to migration of upgrade process, putting events grouping in the right place.
        /// </summary>
        /// <param name="cpuStub">CPU device persistentStub.</param>
        private static void UpdateEventsGrouping(IMetaObjectStub cpuStub)
        {
            var cpu = cpuStub.To<IDeviceObject>();

            int cpuConnectorModuleType = CoDeSysDeviceHelper.GetNextoCpuConnectorModuleType(cpu);
            // Fixed id of the parameter list header describing the events grouping parameters.
            long eventGroupingId = 0x80016500;

            IConnector connector = cpu.Connectors.GetConnector(cpuConnectorModuleType);

            IParametersListHeader guidHeader = AP.DeviceAdapterFactory.GetParametersListHeader(connector, eventGroupingId);
            // A CPU without this header is left unchanged.
            if (guidHeader == null)
            {
                return;
            }

            IParameter10 defaultParam = connector.HostParameterSet.GetParameter(guidHeader.DefaultParameterId) as IParameter10;
            // Ids from the first id up to first id plus MaxCount minus one are visited: first 100
            // and count 3 give ids 100, 101 and 102.
            int parameterCount = guidHeader.MaxCount;
            long firstParam = guidHeader.FirstParameterId;

            var metaObjectWrite = AP.ObjectMgr.GetObjectToModify(cpu.MetaObject);

            var connectorWrite = (metaObjectWrite.Object as IDeviceObject).Connectors.GetConnector(cpuConnectorModuleType);

            for (long paramId = firstParam; paramId < firstParam + parameterCount; paramId++)
            {
                // Each existing parameter is removed and added again with the default parameter's
                // name, access rights, channel type and type, then gets its old sub-element values
                // back.
                if (connectorWrite.HostParameterSet.Contains(paramId))
                {
                    var pastParameter = connectorWrite.HostParameterSet.GetParameter(paramId);
                    connectorWrite.HostParameterSet.RemoveParameter(paramId);

                    connectorWrite.HostParameterSet.AddParameter(
                        paramId, 
                        defaultParam.VisibleName,
                        defaultParam.GetAccessRight(isPlcSide: true),
                        defaultParam.GetAccessRight(isPlcSide: false),
                        defaultParam.ChannelType,
                        defaultParam.ParamType);

                    var newParameter = connectorWrite.HostParameterSet.GetParameter(paramId);

                    RestoreEventsGroupingMappingValues(newParameter.SubElements, pastParameter.SubElements, newParameter);
                }
            }
            
            // The CPU is committed as changed even when no parameter was recreated.
            AP.ObjectMgr.SetObject(metaObjectWrite, true, null);
        }

        /// <summary>
        /// Update parameters related to the redundancy configuration.
        /// </summary>
        /// <param name="cpuStub">CPU device persistentStub.</param>
        private static void UpdateRedundancyParameters(IMetaObjectStub cpuStub)
        {
            // Stops without changes if the stub is not a device, has no connector with this
            // interface name, or its parameter set lacks the section "Redundancy Parameters".
            if (cpuStub == null || !cpuStub.IsType<IDeviceObject>())
            {
                return;
            }
            var cpu = cpuStub.To<IDeviceObject>();

            var redundancyConnector = cpu.Connectors.GetConnector("Nexto.Redundancy");
            if (redundancyConnector == null)
            {
                return;
            }

            var paramSet = redundancyConnector.HostParameterSet as IParameterSet2;
            if(paramSet == null)
            {
                return;
            }

            var sectionToUpdate = SectionHelper.FindSection(paramSet.GetTopLevelSections(), "Redundancy Parameters");
            if (sectionToUpdate == null)
            {
                return;
            }

            bool isDirty = false;
            List<long> parametersIds = new List<long>
            {
                14,
                15,
                16,
                17
            };

            foreach (var parameterId in parametersIds)
            {
                var parameterToUpdate = redundancyConnector.HostParameterSet?.GetParameter(parameterId);
                if (parameterToUpdate != null)
                {
                    // Parameters 14 to 17 are reset to their default values; the device is saved
                    // with a flag telling whether any value changed.
                    if (parameterToUpdate.Value != parameterToUpdate.DefaultValue)
                    {
                        parameterToUpdate.Value = parameterToUpdate.DefaultValue;
                        isDirty = true;
                    }
                }
            }

            cpu.MetaObject.Save(isDirty, null);
        }

        /// <summary>
        /// Restore the mapping values of Events Grouping parameters.
        /// </summary>
        /// <param name="newElements">New IO elements created with the updated DeviceX.</param>
        /// <param name="oldElements">Old IO elements stored in the IEC Newest version.</param>
        /// <param name="newParameter">New parameter that should get the old mapping.</param>
        private static void RestoreEventsGroupingMappingValues(IDataElementCollection newElements, IDataElementCollection oldElements, IParameter newParameter, string parentElementIdentifier = null)
        {
            // Pairs new and old elements with the same identifier, compared with current-culture
            // rules.
            var matches = from newElement in newElements.Cast<IDataElement>()
                          from oldElement in oldElements.Cast<IDataElement>()
                          where newElement.Identifier.Equals(oldElement.Identifier, StringComparison.CurrentCulture)
                          select new { newElement, oldElement };

            foreach (var m in matches)
            {
                if (m.newElement.HasSubElements)
                {
                    RestoreEventsGroupingMappingValues(m.newElement.SubElements, m.oldElement.SubElements, newParameter, m.newElement.Identifier);
                }
                else
                {
                    // A top-level leaf is addressed by its own identifier; a leaf one level down
                    // by its parent identifier and then its own. Example: old Group.Event1 = "7"
                    // sets new Group.Event1 to "7".
                    var firstLevelName = string.IsNullOrEmpty(parentElementIdentifier) ? m.newElement.Identifier : parentElementIdentifier;
                    var secondLevelName = string.IsNullOrEmpty(parentElementIdentifier) ? null : m.newElement.Identifier;

                    if (string.IsNullOrEmpty(secondLevelName))
                    {
                        newParameter.SubElements[firstLevelName].Value = m.oldElement.Value;
                    }
                    else
                    {
                        newParameter.SubElements[firstLevelName].SubElements[secondLevelName].Value = m.oldElement.Value;
                    }
                }
            }
        }

        private IEnumerable<IMetaObjectStub> GetObjectsToRemoveFrom(IMetaObjectStub referenceStub)
        {
            // Handlers of QueryRemovingObjects add objects for the PLC; without handlers the list
            // is empty.
            QueryRemovingObjectsEventArgs eventArgs = new QueryRemovingObjectsEventArgs(Finder.GetPlcDeviceFrom(referenceStub));

            this.QueryRemovingObjects?.Invoke(this, eventArgs);

            // Only objects that are descendants of the PLC are kept.
            return Stubber.ToStubs(eventArgs.GetObjects()).WhereAreDescendantsFromPlc(referenceStub);
        }

        private void RemoveObjects(IMetaObjectStub referenceStub)
        {
            foreach (IMetaObjectStub objectToRemove in GetObjectsToRemoveFrom(referenceStub))
            {
                // Protection is suspended for each object before it is removed.
                AP.PreventObjectModification.Suspend(objectToRemove.ObjectGuid);
                AP.ObjectMgr.RemoveObject(objectToRemove.ProjectHandle, objectToRemove.ObjectGuid);
            }
        }

        private void ExecuteAllParameterUpdaters(IMetaObjectStub plcDeviceStub)
        {
            // Every registered updater runs in the order AP.ParameterUpdaters yields them.
            foreach (IParametersUpdater updater in AP.ParameterUpdaters)
            {
                updater.Update(plcDeviceStub);
            }
        }

        private void UpdateSpecialVariables(IMetaObjectStub plcDeviceStub)
        {
            ProjectUpdatingEventArgs args = new ProjectUpdatingEventArgs(plcDeviceStub);
            // Raises the static event with this instance as sender; with no subscriber nothing
            // happens.
            UpdatingSpecialVariables?.Invoke(this, args);
        }

        private void RemoveInappropriateGVLs(IMetaObjectStub appStub)
        {
            if (CompactPlcHelper.CompactPlc.HasDevice(appStub))
            {
                foreach (string gvl in InappropriateGVLsToRemove)
                {
                    IMetaObjectStub gvlToRemove = Finder.GetGvlFrom(appStub, gvl);
                    if (gvlToRemove != null)
                    {
                        // Each listed GVL found is removed through the prevent-modification
                        // service; missing ones are skipped.
                        AP.PreventObjectModification.RemoveObject(gvlToRemove);
                    }
                }
            }
        }

        /// <summary>
        /// Removes unnecessary "Diagnostic Variables" parameter from modules that have it for a given project.
        /// <param name="appStub">Application stub object.</param>
        /// </summary>
        private void RemoveDiagnosticParameter(IMetaObjectStub appStub)
        {
            IMetaObjectStub bus = AP.NextoSystem.GetTargetDeviceFrom(appStub);
            IDeviceIdentification busId = Devicer.GetDeviceIdentification(bus);
            // The OEM feature switch is asked with the bus identification; when it answers false
            // nothing is removed.
            if (AP.OemFeatures.GetRemoveDiagnosticVariableParameter(busId))
            {
                foreach (var device in bus.GetDescendants(ParentOptions.ExcludeReadOnly).WhereIsOfType<IDeviceObject>())
                {
                    var deviceObject = device.To<IDeviceObject>();
                    // Only devices of the PLC type that are not CPUs are handled.
                    if(deviceObject == null || deviceObject.DeviceIdentification.Type != (int)VeltebexDeviceType.PLC || AP.NextoSystem.Looks.Cpu.IsDevice(deviceObject.DeviceIdentification))
                    {
                        continue;
                    }

                    IDeviceObject deviceObjectToModify = deviceObject.GetModifyCopy();
                    bool dirty = false;
                    foreach (IConnector connector in deviceObjectToModify.Connectors)
                    {
                        // The parameter 0x80000016 is removed from every connector that has it;
                        // the device is saved only when something was removed.
                        const long diagnosticVariablesParam = 0x80000016;
                        if (connector.HostParameterSet.Contains(diagnosticVariablesParam))
                        {
                            connector.HostParameterSet.RemoveParameter(diagnosticVariablesParam);
                            dirty = true;
                        }
                    }

                    if (dirty)
                    {
                        deviceObjectToModify.MetaObject.Save(dirty, null);
                    }
                }
            }
        }

        private void ResolveLegacyCode(IMetaObjectStub plcDeviceStub)
        {
            var deviceId = NextoDeviceHelper.GetNextoPlcDeviceIdentificationFrom(plcDeviceStub)?.Id;
             
            var plcObjectsToAnalyze = Finder.GetPlcObjectsFrom(plcDeviceStub)
                .WhereIsAnyTypes<IPOUObject, IGVLObject>();
            
            // Projects whose PLC carries either of these two ids skip the legacy-code event
            // altogether.
            bool notContainsDeviceToAnalyze = deviceId == "160E A100" ||
                                              deviceId == "160E A101";

            if (ResolvingLegacyCode != null && !notContainsDeviceToAnalyze)
            {
                // One event is raised per POU or GVL under the PLC, each carrying the PLC stub and
                // the object guid.
                foreach (IMetaObjectStub child in plcObjectsToAnalyze)
                {
                    var args = new ResolvingLegacyCodeEventArgs(plcDeviceStub, child.ObjectGuid);
                    ResolvingLegacyCode.Invoke(this, args);
                }
            }
        }

        /// <summary>
        /// An action to be taken before updating a given device.
        /// </summary>
        private class BeforeUpdateDevice
        {
            /// <summary>
            /// Gets or sets the device type to be matched.
            /// </summary>
            public int DeviceType { get; set; }

            /// <summary>
            /// Gets or sets the device identification to be matched.
            /// </summary>
            public string DeviceId { get; set; }

            /// <summary>
            /// Gets or sets the action to be taken.
            /// </summary>
            public BeforeUpdateDeviceAction Action { get; set; }

            /// <summary>
            /// Checks whether the given device is the one this action applies to.
            /// </summary>
            /// <param name="deviceType">The device type.</param>
            /// <param name="deviceId">The device identification.</param>
            /// <returns>True if the device matches.</returns>
            public bool Match(int deviceType, string deviceId)
            {
                // Type must be equal and id equal by ordinal comparison: an entry for (5, "A")
                // matches (5, "A") but not (5, "a").
                return this.DeviceType == deviceType && this.DeviceId.Equals(deviceId, StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Keeps the IO mappings of the integrated IOs while the cpu is migrated.
        /// </summary>
        private class MigrationIoMapping
        {
            /// <summary>
            /// Adapter able to load and save the twenty binding types listed, covering digital,
            /// analog and RTD mappings of the supported CPUs.
            /// </summary>
            [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
            private readonly IDeviceAdapter deviceAdapter = AP.DeviceAdapterFactory.Create(new Type[]
            {
                typeof(XP300IoMappingsDigitalInputsBinding),
                typeof(XP300IoMappingsDigitalOutputsBinding),
                typeof(XP315IoMappingsDigitalInputsBinding),
                typeof(XP315IoMappingsDigitalOutputsBinding),
                typeof(XP325IoMappingsDigitalInputsBinding),
                typeof(XP325IoMappingsDigitalOutputsBinding),
                typeof(XP340IoMappingsDigitalInputsBinding),
                typeof(XP340IoMappingsDigitalOutputsBinding),
                typeof(XP35xIoMappingsDigitalInputsBinding),
                typeof(XP35xIoMappingsDigitalOutputsBinding),
                typeof(XP315IoMappingsAnalogInputsBinding),
                typeof(XP325IoMappingsAnalogInputsBinding),
                typeof(XP325IoMappingsAnalogOutputsBinding),
                typeof(XP340IoMappingsAnalogInputsBinding),
                typeof(XP340IoMappingsAnalogOutputsBinding),
                typeof(XP35xIoMappingsAnalogInputsBinding),
                typeof(XP315IoMappingsRtdInputsBinding),
                typeof(XP325IoMappingsRtdInputsBinding),
                typeof(XP340IoMappingsRtdInputsBinding),
                typeof(XP35xIoMappingsRtdInputsBinding)
            });

            /// <summary>
            /// Starts empty, so UpdateData without a successful ReadData writes no bindings.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
            private IDeviceBinding[] deviceBindings = new IDeviceBinding[0];

            /// <summary>
            /// Reads the current IO mappings of the given objects.
            /// </summary>
            /// <param name="projectHandle">The project handle.</param>
            /// <param name="objectGuids">The objects to read.</param>
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
            public void ReadData(int projectHandle, IEnumerable<Guid> objectGuids)
            {
                // Any exception while loading is swallowed and the previous bindings, initially
                // none, are kept.
                try
                {
                    this.deviceBindings = this.deviceAdapter.LoadDevices(projectHandle, objectGuids, false).ToArray();
                }
                catch
                {
                }
            }

            /// <summary>
            /// Writes the stored IO mappings into the explicit connector of the new device.
            /// </summary>
            /// <param name="metaObjectExplicitConnector">The explicit connector.</param>
            /// <param name="deviceIdentificationId">The identification of the new device.</param>
            public void UpdateData(IMetaObject metaObjectExplicitConnector, string deviceIdentificationId)
            {
                // Saves the new bindings, which CreateBindings produces lazily while the adapter
                // consumes them.
                this.deviceAdapter.SaveDevices(
                    this.CreateBindings(metaObjectExplicitConnector, deviceIdentificationId),
                    SaveMode.Default,
                    true,
                    null);
            }

            private static CommonIoMappingsDigitalInputsBinding CreateDigitalInputsBinding(string deviceIdentificationId)
            {
                // Each Create method maps the new device id to its binding type and returns null
                // when that device has no such mapping; for example, analog outputs exist for only
                // two ids.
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

                if (IOsConnector.XP35xDeviceMatch.IsDevice(deviceIdentificationId))
                {
                    return new XP35xIoMappingsDigitalInputsBinding();
                }

                return null;
            }

            private static CommonIoMappingsDigitalOutputsBinding CreateDigitalOutputsBinding(string deviceIdentificationId)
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

                if (IOsConnector.XP35xDeviceMatch.IsDevice(deviceIdentificationId))
                {
                    return new XP35xIoMappingsDigitalOutputsBinding();
                }

                return null;
            }

            private static CommonIoMappingsAnalogInputsBinding CreateAnalogInputsBinding(string deviceIdentificationId)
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

                if (IOsConnector.XP35xDeviceMatch.IsDevice(deviceIdentificationId))
                {
                    return new XP35xIoMappingsAnalogInputsBinding();
                }

                return null;
            }

            private static CommonIoMappingsAnalogOutputsBinding CreateAnalogOutputsBinding(string deviceIdentificationId)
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

            private static CommonIoMappingsRtdInputsBinding CreateRtdInputsBinding(string deviceIdentificationId)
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

                if (IOsConnector.XP35xDeviceMatch.IsDevice(deviceIdentificationId))
                {
                    return new XP35xIoMappingsRtdInputsBinding();
                }

                return null;
            }

            private IEnumerable<IDeviceBinding> CreateBindings(IMetaObject metaObjectExplicitConnector, string deviceIdentificationId)
            {
                // Each stored binding is matched by its base type and recreated for the new
                // device; a null from the matching Create method drops that mapping.
                foreach (IDeviceBinding oldBinding in this.deviceBindings)
                {
                    if (oldBinding is CommonIoMappingsDigitalInputsBinding oldDigitalInput)
                    {
                        var binding = CreateDigitalInputsBinding(deviceIdentificationId);
                        if (binding != null)
                        {
                            // The new binding is attached to the new explicit connector and takes
                            // the channel name, data type, description, index and variable name of
                            // the old one.
                            binding.SetDeviceBinding(metaObjectExplicitConnector);
                            binding.ChannelName = oldDigitalInput.ChannelName;
                            binding.DataType = oldDigitalInput.DataType;
                            binding.Description = oldDigitalInput.Description;
                            binding.Index = oldDigitalInput.Index;
                            binding.VariableName = oldDigitalInput.VariableName;
                            yield return binding;
                        }
                    }
                    else if (oldBinding is CommonIoMappingsDigitalOutputsBinding oldDigitalOutput)
                    {
                        var binding = CreateDigitalOutputsBinding(deviceIdentificationId);
                        if (binding != null)
                        {
                            binding.SetDeviceBinding(metaObjectExplicitConnector);
                            binding.ChannelName = oldDigitalOutput.ChannelName;
                            binding.DataType = oldDigitalOutput.DataType;
                            binding.Description = oldDigitalOutput.Description;
                            binding.Index = oldDigitalOutput.Index;
                            binding.VariableName = oldDigitalOutput.VariableName;
                            yield return binding;
                        }
                    }
                    else if (oldBinding is CommonIoMappingsAnalogInputsBinding oldAnalogInput)
                    {
                        var binding = CreateAnalogInputsBinding(deviceIdentificationId);
                        if (binding != null)
                        {
                            binding.SetDeviceBinding(metaObjectExplicitConnector);
                            binding.ChannelName = oldAnalogInput.ChannelName;
                            binding.DataType = oldAnalogInput.DataType;
                            binding.Description = oldAnalogInput.Description;
                            binding.Index = oldAnalogInput.Index;
                            binding.VariableName = oldAnalogInput.VariableName;
                            yield return binding;
                        }
                    }
                    else if (oldBinding is CommonIoMappingsAnalogOutputsBinding oldAnalogOutput)
                    {
                        var binding = CreateAnalogOutputsBinding(deviceIdentificationId);
                        if (binding != null)
                        {
                            binding.SetDeviceBinding(metaObjectExplicitConnector);
                            binding.ChannelName = oldAnalogOutput.ChannelName;
                            binding.DataType = oldAnalogOutput.DataType;
                            binding.Description = oldAnalogOutput.Description;
                            binding.Index = oldAnalogOutput.Index;
                            binding.VariableName = oldAnalogOutput.VariableName;
                            yield return binding;
                        }
                    }
                    else if (oldBinding is CommonIoMappingsRtdInputsBinding oldRtdInput)
                    {
                        var binding = CreateRtdInputsBinding(deviceIdentificationId);
                        if (binding != null)
                        {
                            binding.SetDeviceBinding(metaObjectExplicitConnector);
                            binding.ChannelName = oldRtdInput.ChannelName;
                            binding.DataType = oldRtdInput.DataType;
                            binding.Description = oldRtdInput.Description;
                            binding.Index = oldRtdInput.Index;
                            binding.VariableName = oldRtdInput.VariableName;
                            yield return binding;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Has the boot application of the project's active application created on download and on online
        /// change, and checked after it is created (the settings 048's update action UpdateBootApplicationSettings
        /// sets in the newer update pipeline); an application without such settings is left as it is.
        /// </summary>
        private static void UpdateBootApplicationSettings(IProject project)
        {
            IMetaObject application = AP.ObjectMgr.GetObjectToModify(project.Handle, project.ActiveApplication);
            // Both casts yield null when the application object does not implement these interface
            // versions.
            var bootApplicationSettings = (application.Object as _3S.ElreVia.Core.Online.IOnlineApplicationObject5)?.BootApplicationSettings as _3S.ElreVia.Core.Online.IBootApplicationSettings2;
            if (bootApplicationSettings == null)
            {
                return;
            }

            bootApplicationSettings.CreateBootApplicationOnDownload = true;
            bootApplicationSettings.CreateBootApplicationOnOnlineChange = true;
            bootApplicationSettings.VerifyBootApplicationAfterCreation = true;
            // The application is committed as changed after the three flags are set.
            AP.ObjectMgr.SetObject(application, true, null);
        }
    }
}
