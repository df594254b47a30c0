/*
 * Migrates a project's device tree to newer device descriptions from the device repository, with
 * UpdateDeviceProject as the main entry point. It first captures what a device replacement would
 * lose: library references, the redundancy configuration, CPU connector parameters and I/O mapping
 * bindings. It then replaces the CPU and walks the device tree from the leaves up, replacing each
 * eligible device through the host's replace-device command, and afterwards restores the captured
 * values and runs clean-up steps on parameters, GVLs, POUs and files. Every replacement goes
 * through UpdateDeviceObject, which honours imported-object tracking, runs registered
 * before-update actions and re-syncs the CPU's I/O connector parameters. The progress value, the
 * cancel and updating flags and the before-update action list are static, so they are shared by
 * all instances.
 */
namespace Evsatro.Devices.ProjectUpdate
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using _3S.ElreVia.ApplicationObject;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.GVLObject;
    using _3S.ElreVia.POUObject;
    using _3S.ElreVia.Redundancy;
    using _3S.ElreVia.STObject;
    using CdsObjectsHelper.Editors;
    using CodeBase;
    using CodeBase.Enuns;
    using CodeBase.Extensions;
    using CodeBase.Helper;
    using CodeBase.Objects;
    using CodeBase.Utils;
    using CodeBus.Can;
    using CodeBus.Ethernet;
    using CodeObject;
    using CodeObject.Enuns;
    using CompactPlcHelper;
    using DeviceBinding;
    using DeviceBinding.ParameterBinding;
    using global::Nextoli.Plugin.DataTransfer.Common;
    using global::SafetySupport;
    using Helpers;
    using Protocols.PreventModification;
    using Protocols.UpdateParameters;
    using Redundancy.Implementation;
    using Evsatro.DiagramEditor;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.ModuleBindings.CPUs;
    using Evsatro.Devices.ProjectUpdate.Profibus;
    using Evsatro.Devices.ProjectUpdate.Profibus.ProfibusPonto;
    using Evsatro.Devices.ShapeControllers.CompactPlcs;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.Nextoli.Plugin.Common;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using Views.Plugin.Redundancy;

    [TypeGuid("{2A412428-3F64-4E96-87F0-BD80A8689C7B}")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    public partial class ProjectUpdate
    {
        /// <summary>
        /// Progress value in percent, 100 / 3 = 33.33. SetProgress stores it as an absolute value,
        /// not an increment, so repeated SetProgress(OneThird) calls keep the bar at 33, and
        /// OneThird * 2 gives 66.67, shown as 66 after the int cast in SetWaitFormProgress.
        /// </summary>
        private const double OneThird = 100 * 1.0 / 3;
        /// <summary>
        /// Identification id that the tree walk in UpdateDeviceProject skips; devices whose id
        /// equals it are never offered a newer description.
        /// </summary>
        private const string EmptyId = "0000 0000";

        /// <summary>
        /// GVL names removed by RemoveInappropriateGVLs, and only when the application contains a
        /// compact PLC device.
        /// </summary>
        private static readonly IReadOnlyCollection<string> InappropriateGVLsToRemove = new string[]
        {
            "Module_Diagnostics",
            "IOQualities",
        };

        /// <summary>
        /// Only one wait form exists at a time: OpenWaitForm creates it only when this is null, and
        /// CloseWaitForm clears it again.
        /// </summary>
        private static WaitForm _waitForm;
        /// <summary>
        /// Last value given to SetProgress, kept so a wait form opened later can show it straight
        /// away.
        /// </summary>
        private static double _currentWaitFormProgress;
        private static bool _isUpdating = false;
        private static bool _isProfibusUpdating = false;
        private static Guid _configGuid;
        private static bool _cancelUpdate;
        /// <summary>
        /// Actions registered through AddBeforeUpdateDeviceAction; UpdateDeviceObject runs every
        /// entry whose type and id match the device being replaced, in the order they were
        /// registered.
        /// </summary>
        private static List<BeforeUpdateDevice> _beforeUpdateDevices = new List<BeforeUpdateDevice>();
        /// <summary>
        /// Set to true just before the CPU is replaced and back to false at the end of
        /// UpdateDeviceProject, so other code can tell that a project update is running.
        /// </summary>
        public static bool IsUpdating { get => _isUpdating; set => _isUpdating = value; }

        public static bool IsProfibusUpdating { get => _isProfibusUpdating; set => _isProfibusUpdating = value; }

        public static Guid ConfigGuid { get => _configGuid; set => _configGuid = value; }

        public static bool CancelUpdate { get => _cancelUpdate; set => _cancelUpdate = value; }

        /// <summary>
        /// Registers an action to run just before any device with this exact type and id (ordinal
        /// comparison) is replaced by UpdateDeviceObject. Registering the same pair twice makes
        /// both actions run. DeviceId must not be null, because BeforeUpdateDevice.Match calls
        /// Equals on it.
        /// </summary>
        public static void AddBeforeUpdateDeviceAction(int deviceType, string deviceId, BeforeUpdateDeviceAction action)
        {
            _beforeUpdateDevices.Add(new BeforeUpdateDevice
            {
                DeviceType = deviceType,
                DeviceId = deviceId,
                Action = action,
            });
        }

        /// <summary>
        /// Replaces a single device through the host's replace-device command, passing the project
        /// handle, the new type, id and version, and the object guid, in that order. Unlike
        /// UpdateDeviceObject it does not check imported objects, run before-update actions or
        /// re-sync the explicit I/O connectors.
        /// </summary>
        public void UpdateNonNextoDeviceObject(IMetaObjectStub deviceStub, IDeviceIdentification newIdentification)
        {
            if (deviceStub == null)
            {
                throw new ArgumentNullException(nameof(deviceStub));
            }

            if (newIdentification == null)
            {
                throw new ArgumentNullException(nameof(newIdentification));
            }

            // The order of these five strings is the argument layout the replace-device command
            // expects; UpdateDeviceObject builds the same layout, with an extra "-M=" module
            // argument before the guid.
            string[] commandParams = new[]
            {
                deviceStub.ProjectHandle.ToString(CultureInfo.InvariantCulture),
                newIdentification.Type.ToString(CultureInfo.InvariantCulture),
                newIdentification.Id,
                newIdentification.Version,
                deviceStub.ObjectGuid.ToString(),
            };
            ((ICommandManager2)AP.Deps.Engine.CommandManager).ExecuteCommand(CodesysGuids.OriginalReplaceDeviceCommandGuid, commandParams);
        }

        /// <summary>
        /// Updates every non-module descendant of a PLC device to the newest identification allowed
        /// for its place in the tree. Descendants with no device identification, and those whose
        /// identification is a module identification, are skipped.
        /// </summary>
        public void UpdateNonNextoDeviceProject(IMetaObjectStub plcDeviceStub)
        {
            int projectHandle = plcDeviceStub.ProjectHandle;
            IDeviceIdentification plcIdentification = DeviceHelper.GetDeviceIdentification(plcDeviceStub);
            // The sequence is lazy, so identifications are read while the loop replaces devices;
            // each descendant is checked when the loop reaches it.
            var descendants = AP.Deps.ObjectMgr8
                .GetDescendants(plcDeviceStub)
                .Select(stub => new
                {
                    stub,
                    identification = DeviceHelper.GetDeviceIdentification(stub),
                })
                .Where(c => c.identification != null && !(c.identification is IModuleIdentification))
                .Select(c => c.stub);

            // Each device is resolved against its current parent, so a device whose parent has no
            // defined relationship with the PLC falls back to the newest identification regardless
            // of parent.
            foreach (var descendantStub in descendants)
            {
                IDeviceIdentification parentIdentification = DeviceHelper.GetParentDeviceIdentification(descendantStub);
                IDeviceIdentification currentIdentification = DeviceHelper.GetDeviceIdentification(descendantStub);
                IDeviceIdentification newest = GetNewestDeviceIdentificationForChild(plcIdentification, parentIdentification, currentIdentification);
                if (newest != null)
                {
                    // A null result means no newer candidate was found, and the device is left
                    // unchanged.
                    UpdateNonNextoDeviceObject(descendantStub, newest);
                }
            }
        }

        /// <summary>
        /// Picks the identification to update a child to. If the constraints service defines a
        /// relationship between the PLC and the child's parent, only repository entries with the
        /// child's type and id that the relationship accepts as a child are considered, and the
        /// highest version by DeviceVersionComparer wins. Otherwise the general
        /// newest-identification helper decides. Returns null when nothing matches.
        /// </summary>
        private static IDeviceIdentification GetNewestDeviceIdentificationForChild(
            IDeviceIdentification plcIdentification,
            IDeviceIdentification parentIdentification,
            IDeviceIdentification childIdentificaiton)
        {
            var deviceRelationship = AP.Deps.DeviceConstraintsService.GetDeviceRelationship(plcIdentification, parentIdentification);
            if (deviceRelationship is not null)
            {
                return GetDeviceIdentificationsFromRepository(childIdentificaiton.Type, childIdentificaiton.Id)
                    .Where(i => deviceRelationship.MatchChild(i))
                    .OrderByDescending(i => i.Version, new DeviceVersionComparer())
                    .FirstOrDefault();
            }

            return CoDeSysDeviceHelper.GetNewestDeviceIdentification(childIdentificaiton.Type, childIdentificaiton.Id);
        }

        /// <summary>
        /// Lists the identifications of every repository device description whose type equals
        /// expectedType and that DeviceHelper.IsMatch accepts for expectedId. Entries that are not
        /// IDeviceDescription are dropped by OfType.
        /// </summary>
        private static IEnumerable<IDeviceIdentification> GetDeviceIdentificationsFromRepository(int expectedType, string expectedId)
        {
            return AP.Deps.DeviceRepository
                .GetAllDevices()
                .OfType<IDeviceDescription>()
                .Select(devdesc => new { description = devdesc, identification = devdesc.DeviceIdentification })
                .Where(c => c.identification.Type == expectedType)
                .Where(c => DeviceHelper.IsMatch(c.identification, expectedId, string.Empty))
                .Select(c => c.identification);
        }

        /// <summary>
        /// Returns the repository description with the highest version, by DeviceVersionComparer,
        /// whose id equals the device's id ignoring case; the type is not compared. Ordering
        /// ascending and taking the last element gives the highest version, or null when no id
        /// matches.
        /// </summary>
        private static IDeviceDescription GetNewestDeviceDescription(IDeviceObject devObject)
        {
            var devices = AP.Deps.DeviceRepository.GetAllDevices().Cast<IDeviceDescription>();
            string deviceId = devObject.DeviceIdentification.Id;
            return devices
                .Where(devDesc => devDesc.DeviceIdentification.Id.Equals(deviceId, StringComparison.OrdinalIgnoreCase))
                .OrderBy(devDesc => devDesc.DeviceIdentification.Version, new DeviceVersionComparer())
                .LastOrDefault();
        }

        /// <summary>
        /// Runs the whole project migration for the application found from targetObjectGuid. The
        /// order matters: values that a replacement would discard are captured first, the CPU is
        /// replaced before the tree walk so child devices are matched against the new CPU, and the
        /// restore and clean-up steps run only afterwards and only when CancelUpdate is not set.
        /// The redundancy flag update and the closing of the wait form run even when the update is
        /// cancelled.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public void UpdateDeviceProject(Guid targetObjectGuid, string targetDeviceId, IProject project)
        {
            IMetaObjectStub appStub = CodeObject.Finder.GetApplicationFrom(Stubber.ToStub(project, targetObjectGuid));
            IMetaObjectStub plcDeviceStub = AP.NextoSystem.GetTargetDeviceFrom(appStub);
            var cpu = AP.NextoSystem.GetCpuDeviceFrom(plcDeviceStub).To<IDeviceObject>();
            RedundancyInfoEnum redInfo = RedundancyHelper.GetRedundancyInfoFrom(plcDeviceStub);

            // Read before the redundancy object may be removed below, so the later import, hiding
            // and flag update can still address it through this reference.
            var redundancyRef = GetRedundancyObjectFrom(appStub);

            // Hot to dot - Required libraries
            EditorHelper.TryModifyAndSaveObject(Finder.GetLibManFrom(appStub), editor =>
            {
                // Each of the three old library references is removed and added again under a
                // '#'-prefixed name; the third is added under a different name than the one
                // removed. Nothing happens for a library that is not present.
                if (LibraryHelper.HasLibrary(editor, "SysTime"))
                {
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

            // Store current configuration.
            if (redInfo == RedundancyInfoEnum.Redundant)
            {
                // While the update runs, any newly added redundancy object is passed to
                // UpdateRedundancyObject.OnObjectAdded through this handler.
                AP.Deps.ObjectMgr.ObjectAdded += this.ObjectMgr_ObjectAdded;

                if (redundancyRef.Exists())
                {
                    // Exports the redundancy configuration.
                    var redundancyMetaObject = AP.Deps.ObjectMgr.GetObjectToRead(project.Handle, redundancyRef.ObjectGuid);
                    if (redundancyMetaObject is not null && AP.Deps.ObjectMgr.ExistsObject(project.Handle, redundancyMetaObject.ObjectGuid))
                    {
                        // The configuration is exported before the redundancy object is removed.
                        // ImportRedundancyConfiguration restores it after the CPU has been
                        // replaced.
                        // Remove RedundancyObject from CPU node, only when it was exported.
                        if (UpdateRedundancyConfiguration.ExportRedundancyConfiguration(redundancyMetaObject))
                        {
                            AP.Deps.ObjectMgr.RemoveObject(project.Handle, redundancyMetaObject.ObjectGuid);
                        }
                    }
                }
            }

            // Verify that IO Mapping V2
            MigrationIoMapping migrationIoMapping = new MigrationIoMapping();
            // Loads the I/O mapping bindings of the CPU's sub-objects now, before the CPU is
            // replaced, so UpdateCpuExplicitConnectorsParameters can rebuild them for the new CPU.
            // A failure while loading leaves the bindings empty and nothing is migrated.
            migrationIoMapping.ReadData(project.Handle, (cpu as IObject).MetaObject.SubObjectGuids);

            // Parameter sets of the current CPU's explicit connectors, keyed by visible interface
            // name in the switch below. After the replacement they are copied back onto the
            // connectors of the same name, and a connector missing here stays null and is skipped.
            IParameterSet commomComParameters = null;
            IParameterSet veltebexComParameters = null;
            IParameterSet commomEthParameters = null;
            IParameterSet commomEth2Parameters = null;
            IParameterSet veltebexEthCh2Parameters = null;
            IParameterSet veltebexEthCh3Parameters = null;
            IParameterSet veltebexEthCh4Parameters = null;
            IParameterSet veltebexEthCh5Parameters = null;
            IParameterSet veltebexEthCh6Parameters = null;

            foreach (IExplicitConnector connector in cpu.GetExplicitConnectors())
            {
                switch (connector.VisibleInterfaceName)
                {
                    case "COM 1":
                        commomComParameters = connector.HostParameterSet;
                        continue;

                    case "COM 2":
                        veltebexComParameters = connector.HostParameterSet;
                        continue;

                    case "NET 1":
                        commomEthParameters = connector.HostParameterSet;
                        continue;

                    case "NET 2":
                        commomEth2Parameters = connector.HostParameterSet;
                        continue;

                    case "NET 3":
                        veltebexEthCh2Parameters = connector.HostParameterSet;
                        continue;

                    case "NET 4":
                        veltebexEthCh3Parameters = connector.HostParameterSet;
                        continue;

                    case "NET 5":
                        veltebexEthCh4Parameters = connector.HostParameterSet;
                        continue;

                    case "NET 6":
                        veltebexEthCh5Parameters = connector.HostParameterSet;
                        continue;

                    case "I/O and Fast I/O":
                    case "Integrated I/O":
                        break;

                    default:
                        continue;
                }
                // Only the two I/O connector names fall through the break to this line. Every
                // other case, and unknown names, continue to the next connector. So the I/O
                // connector's parameters end up in veltebexEthCh6Parameters.
                veltebexEthCh6Parameters = connector.HostParameterSet;
            }

            // The wait form is shown only after the capture steps, so everything from here on
            // reports progress through SetProgress.
            OpenWaitForm();

            IsUpdating = true;
            SetProgress(OneThird);

            // Read before UpdateCpuFrom replaces the CPU, so it reflects the version the project
            // had at this point; it later decides whether the SOE service flag and parameter
            // 0x80000091 are cleared.
            bool isCompactPlcAndVersion1002 = cpu.DeviceIdentification.Version == "1.0.0.2";

            // Neste ponto é necessário fazer o refresh do stub, pois o projeto pode ter sido atualizado
            // com instruções do nextoIOMappings.
            IMetaObjectStub targetStub = Stubber.ToStub(project.Handle, targetObjectGuid);
            // The CPU is replaced first, and the common CAN and Ethernet children are then moved
            // under fieldbus devices; both use a fresh stub because the earlier steps may have
            // changed the project.
            UpdateCpuFrom(targetStub, isClusterRedundant: redInfo == RedundancyInfoEnum.Redundant);
            UpdateCommonConnectorsChildrenFrom(targetStub);

            SetProgress(OneThird);

            var cpuDevice = Stubber.ToStub(cpu).To<IDeviceObject>();
            // Marks this CPU as primary; UpdateCpuRedundant depends on this, because it updates
            // the first CPU with category 43000 that is not primary.
            RedundancyHelper.SetPrimaryCpu(project.Handle, cpu.MetaObject.ObjectGuid);

            // For a half cluster, parameter 0x8500000B of the master-tool connector is set to
            // "True" and saved, and then the second CPU is updated as well; if the CPU has no
            // master-tool connector only the second step runs.
            if (redInfo == RedundancyInfoEnum.HalfCluster)
            {
                IConnector masterConnector = cpu.GetMasterToolConnector();
                if (masterConnector != null)
                {
                    new DeviceEditor(cpu.MetaObject)
                    {
                        [masterConnector.ConnectorId, 0x8500000B, null, true] = true.ToString(),
                    }
                    .Save();
                }

                // Executa Update somente para cpu em redundancia.
                UpdateCpuRedundant(project.Handle);
            }

            // Collects the PROFIBUS masters met during the walk so their identifications can be
            // corrected in a single call once all devices have been replaced.
            ICollection<IDeviceObject> profibusMasters = new List<IDeviceObject>();
            IMetaObjectStub deviceStub = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, cpu.MetaObject.ObjectGuid);
            // The walk yields children before their parents and the root last, so every device is
            // handled before the device above it is replaced.
            foreach (IMetaObjectStub child in GetAllObjectsAsStubFromLeavesToGivenRoot(deviceStub.ProjectHandle, deviceStub.ObjectGuid))
            {
                IMetaObject metaObject = (IMetaObject)child;
                if (metaObject is not null)
                {
                    IDeviceDescription newestDevice = null;
                    IDeviceObject device = CoDeSysDeviceHelper.GetDevice(project.Handle, metaObject.ObjectGuid);
                    if (device is not null)
                    {
                        // Devices whose configuration data is bus-master data are updated to the
                        // highest version with the same id, whatever their category, and are not
                        // put through the version search below.
                        bool isDriverBusMaster = Evsatro.Devices.DeviceData.Configuration.FindDevice(device.MetaObject) is BaseBusMasterData;
                        bool isNextoTypeCategory = device.DeviceInfo.Categories.HasCategory(43000);

                        if (isDriverBusMaster)
                        {
                            IDeviceDescription newestAdapter = GetNewestDeviceDescription(device);
                            if (newestAdapter is not null)
                            {
                                // ConfigGuid is published before the replace command runs, so code
                                // reacting to the replacement can see which bus-master object is
                                // being updated.
                                ConfigGuid = metaObject.ObjectGuid;
                                UpdateDeviceObject(project.Handle, metaObject.ObjectGuid, newestAdapter.DeviceIdentification.Type, newestAdapter.DeviceIdentification.Id, null, newestAdapter.DeviceIdentification.Version);
                                SetProgress(OneThird);
                            }
                        }
                        else if (device.DeviceIdentification.Id != targetDeviceId && device.DeviceIdentification.Id != EmptyId && isDriverBusMaster == false && isNextoTypeCategory == false)
                        {
                            // The repository is searched for descriptions with the same id that
                            // pass a filter built from the device's first category. Example: with
                            // the current device at 1.0 and candidates 1.1 and 1.2, both are
                            // accepted in either order and the result is the last accepted one
                            // that is not older than the best so far. Generic PROFIBUS modules
                            // never get a candidate, so UpdateNextoOrFieldbusDevice returns
                            // without changes for them.
                            VeltebexDeviceFilter filter = new VeltebexDeviceFilter(new int[1] { device.DeviceInfo.Categories[0] });
                            var devices = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>().GetAllDevices();
                            IDeviceDescription inferiorVersion = null;

                            Version inferiorAllowedVersion = null;
                            foreach (IDeviceDescription dev in devices)
                            {
                                if (dev.DeviceIdentification.Id == device.DeviceIdentification.Id && filter.Match(dev) && !ProfibusHelper.IsProfibusGenericModule(device))
                                {
                                    Version profibusRevisionCurrentDeviceVersion, profibusRevisionNewDeviceVersion;

                                    // PROFIBUS slaves and modules are compared by their PROFIBUS
                                    // revision; other devices are compared by parsing the version
                                    // string as System.Version. A version string that does not
                                    // parse sets both values to null, and the candidate is
                                    // skipped.
                                    if (ProfibusHelper.IsProfibusSlave(device.DeviceInfo.Categories) || ProfibusHelper.IsProfibusModule(device.DeviceInfo.Categories))
                                    {
                                        profibusRevisionCurrentDeviceVersion = ProfibusHelper.GetProfibusRevision(device.DeviceIdentification);
                                        profibusRevisionNewDeviceVersion = ProfibusHelper.GetProfibusRevision(dev.DeviceIdentification);
                                    }
                                    else
                                    {
                                        try
                                        {
                                            profibusRevisionCurrentDeviceVersion = new Version(device.DeviceIdentification.Version);
                                            profibusRevisionNewDeviceVersion = new Version(dev.DeviceIdentification.Version);
                                        }
                                        catch
                                        {
                                            profibusRevisionCurrentDeviceVersion = null;
                                            profibusRevisionNewDeviceVersion = null;
                                        }
                                    }

                                    if (profibusRevisionNewDeviceVersion != null && profibusRevisionCurrentDeviceVersion != null && profibusRevisionNewDeviceVersion > profibusRevisionCurrentDeviceVersion)
                                    {
                                        // A candidate is taken only when it is not older than the
                                        // highest version accepted so far. Example: candidates 1.2
                                        // then 1.1 against current 1.0 give 1.2, and 1.1 is
                                        // skipped because 1.1 < 1.2.
                                        if (inferiorAllowedVersion is null || !(profibusRevisionNewDeviceVersion < inferiorAllowedVersion))
                                        {
                                            // GetCustomDevDesc may reject a candidate whose
                                            // description lacks a required custom connector. In
                                            // that case inferiorVersion falls back to the last
                                            // accepted candidate, or to null if none was accepted.
                                            // The rejected version still raises
                                            // inferiorAllowedVersion, so older candidates seen
                                            // later are skipped too.
                                            inferiorVersion = GetCustomDevDesc(Stubber.ToStub(device), dev) != null ? dev : null;

                                            newestDevice = inferiorVersion ?? newestDevice;
                                            inferiorAllowedVersion = profibusRevisionNewDeviceVersion;
                                            inferiorVersion = inferiorVersion ?? newestDevice;
                                        }
                                    }
                                }
                            }

                            // Updates the PLC device, except for PROFIBUS modules.
                            this.UpdateNextoOrFieldbusDevice(device, inferiorVersion, project.Handle);

                            if (ProfibusHelper.IsProfibusMaster(device.DeviceInfo.Categories))
                            {
                                profibusMasters.Add(device);
                            }

                            // Runs for every device that reached the version search, whether or
                            // not a newer description was found.
                            UpdateProfibusParameters.TryUpdate(device);
                        }
                    }
                    else if ((metaObject.Object as IExplicitConnector) is not null)
                    {
                        // Reached for each explicit connector object met in the walk; every time,
                        // the captured parameter sets are copied onto all same-named explicit
                        // connectors of the CPU, so the copy is repeated once per connector
                        // visited.
                        foreach (IExplicitConnector explicitConnector in cpuDevice.GetExplicitConnectors())
                        {
                            switch (explicitConnector.VisibleInterfaceName)
                            {
                                case "COM 1":
                                    if (commomComParameters is not null)
                                    {
                                        CommonCode.ReplaceValuesOfAllParameters(explicitConnector.HostParameterSet, commomComParameters);
                                    }

                                    this.UpdateComConnector(explicitConnector);
                                    continue;

                                case "COM 2":
                                    if (veltebexComParameters is not null)
                                    {
                                        CommonCode.ReplaceValuesOfAllParameters(explicitConnector.HostParameterSet, veltebexComParameters);
                                    }

                                    this.UpdateComConnector(explicitConnector);
                                    continue;

                                case "NET 1":
                                    if (commomEthParameters is not null)
                                    {
                                        CommonCode.ReplaceValuesOfAllParameters(explicitConnector.HostParameterSet, commomEthParameters);
                                    }

                                    // Called even when nothing was captured for this interface,
                                    // because UpdateEthConnector sets a default exactly when the
                                    // old parameters are null and the connector is always enabled.
                                    UpdateEthConnector(cpuDevice, explicitConnector, commomEthParameters);
                                    continue;

                                case "NET 2":
                                    if (commomEth2Parameters is not null)
                                    {
                                        CommonCode.ReplaceValuesOfAllParameters(explicitConnector.HostParameterSet, commomEth2Parameters);
                                    }

                                    UpdateEthConnector(cpuDevice, explicitConnector, commomEth2Parameters);
                                    continue;

                                case "NET 3":
                                    if (veltebexEthCh2Parameters is not null)
                                    {
                                        CommonCode.ReplaceValuesOfAllParameters(explicitConnector.HostParameterSet, veltebexEthCh2Parameters);
                                    }

                                    UpdateEthConnector(cpuDevice, explicitConnector, veltebexEthCh2Parameters);
                                    continue;

                                case "NET 4":
                                    if (veltebexEthCh3Parameters is not null)
                                    {
                                        CommonCode.ReplaceValuesOfAllParameters(explicitConnector.HostParameterSet, veltebexEthCh3Parameters);
                                    }

                                    UpdateEthConnector(cpuDevice, explicitConnector, veltebexEthCh3Parameters);
                                    continue;

                                case "NET 5":
                                    if (veltebexEthCh4Parameters is not null)
                                    {
                                        CommonCode.ReplaceValuesOfAllParameters(explicitConnector.HostParameterSet, veltebexEthCh4Parameters);
                                    }

                                    UpdateEthConnector(cpuDevice, explicitConnector, veltebexEthCh4Parameters);
                                    continue;

                                case "NET 6":
                                    if (veltebexEthCh5Parameters is not null)
                                    {
                                        CommonCode.ReplaceValuesOfAllParameters(explicitConnector.HostParameterSet, veltebexEthCh5Parameters);
                                    }

                                    UpdateEthConnector(cpuDevice, explicitConnector, veltebexEthCh5Parameters);
                                    continue;

                                case "Integrated I/O":
                                case "I/O and Fast I/O":
                                    if (veltebexEthCh6Parameters is not null)
                                    {
                                        // For the integrated I/O connector, the captured set is
                                        // copied with these twelve parameter ids passed along, the
                                        // same list UpdateExplicitConnectors uses.
                                        long[] parametersInsideAmmo = new long[]
                                        {
                                            0x80000000,
                                            0x80000100,
                                            0x80000200,
                                            0x80000300,
                                            0x80000400,
                                            0x80000500,
                                            0x80000600,
                                            0x80000700,
                                            0x80000780,
                                            0x80000800,
                                            0x80000880,
                                            0x80000900,
                                        };

                                        CommonCode.ReplaceValuesOfAllParameters(explicitConnector.HostParameterSet, veltebexEthCh6Parameters, parametersInsideAmmo);
                                    }

                                    break;
                            }
                        }
                    }
                }
            }

            // When CancelUpdate is set, all restore and clean-up steps below are skipped, but the
            // redundancy flag update and the closing of the wait form below still run.
            if (!_cancelUpdate)
            {
                // Update the Ids in Profibus Masters (older projects not based on pn configuration can contain thoses errors)
                if (profibusMasters.Count > 0)
                {
                    ProfibusHelper.UpdateProfibusIdentifications(profibusMasters);
                }

                if (redInfo == RedundancyInfoEnum.Redundant)
                {
                    // The CPU is read again because the object captured at the start may no longer
                    // describe the replaced device. Parameter 0x85000005 is set to "True" when it
                    // exists, and parameter 0x80000091 is removed from every connector of a
                    // modifiable copy.
                    cpu = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
                    Editor editor = new Editor(cpu.MetaObject);
                    IParameter parameter = cpu.GetMasterToolConnector().HostParameterSet.GetParameter(0x85000005);

                    if (parameter is not null)
                    {
                        ParameterHelper.SetParameter(true.ToString(), editor, parameter);
                    }

                    editor.Save();

                    var objectToModify = AP.Deps.ObjectMgr.GetObjectToModify(CoDeSysDeviceHelper.GetCpuDevice(project.Handle).MetaObject);
                    var dev = objectToModify.Object as IDeviceObject;
                    if (dev is not null)
                    {
                        foreach (IConnector connector in dev.Connectors)
                        {
                            if (ParameterHelper.GetConnectorParameter(0x80000091, connector) is not null)
                            {
                                connector.HostParameterSet.RemoveParameter(0x80000091);
                            }
                        }
                    }

                    AP.Deps.ObjectMgr.SetObject(objectToModify);

                    // Forces a garbage collection between the CPU edits and the redundancy import.
                    GC.Collect();
                    SetProgress(OneThird);

                    if (redInfo == RedundancyInfoEnum.Redundant)
                    {
                        // Import the redundancy configuration.
                        UpdateRedundancyConfiguration.ImportRedundancyConfiguration();
                    }

                    if (redundancyRef.Exists())
                    {
                        // After the import, the redundancy object is marked LocatedHidden and
                        // written back through the object manager.
                        var readOnlymetaObject = AP.Deps.ObjectMgr.GetObjectToModify(redundancyRef.ProjectHandle, redundancyRef.ObjectGuid);
                        if (readOnlymetaObject.Object is not null)
                        {
                            if ((IRedundancyObject)readOnlymetaObject.Object is not null)
                            {
                                ((IRedundancyObject)readOnlymetaObject.Object).LocatedHidden = true;
                            }
                        }

                        AP.Deps.ObjectMgr.SetObject(readOnlymetaObject);
                    }
                }

                // Remover o SOE for CPU.
                if (isCompactPlcAndVersion1002)
                {
                    bool hasChange = false;
                    var objectToReadOnly = AP.Deps.ObjectMgr.GetObjectToModify(CoDeSysDeviceHelper.GetCpuDevice(project.Handle).MetaObject);
                    var devReadOnly = (IDeviceObject)objectToReadOnly.Object;
                    var soeFlagSave = GetSoeDataElementFromDevice(devReadOnly);
                    if (soeFlagSave is not null)
                    {
                        soeFlagSave.Value = "0";
                        hasChange = true;
                    }

                    foreach (IConnector connectorSoe in devReadOnly.Connectors)
                    {
                        if (ParameterHelper.GetConnectorParameter(0x80000091, connectorSoe) is not null)
                        {
                            connectorSoe.HostParameterSet.RemoveParameter(0x80000091);
                            hasChange = true;
                        }
                    }

                    AP.Deps.ObjectMgr.SetObject(objectToReadOnly, hasChange);
                }

                // Objects tracked as imported by the safety support plugin are left untouched; the
                // null check on the manager treats a missing manager as not imported.
                foreach (IMetaObjectStub appChildStub in Finder.GetPlcDevicesFrom(appStub))
                {
                    if (!(SafetySupport.Plugin.AP.ObjectsImported?.IsObjectImported(appChildStub) ?? false))
                    {
                        AP.Deps.EditorHelper.TryModifyAndSaveDevice(appChildStub, editorDevice =>
                        {
                            UpdateRevisionNumberOfTheSlaveParameter(editorDevice);
                            UpdateCpuExplicitConnectorsParameters(cpu, editorDevice, migrationIoMapping);
                        });
                    }
                }

                // The remaining clean-up steps all run on the replaced tree, and
                // ExecuteAllParameterUpdaters runs before the GVL and object removals.
                ResolveLegacyCode(targetStub);
                ExecuteAllParameterUpdaters(targetStub);
                RemoveIntegratedIoGvl(project);
                RemoveObjects(targetStub);
                RemoveUpdateDigitalIO(project, cpu);
                RemoveInappropriateGVLs(appStub);
                RemoveDiagnosticParameter(appStub);

                UpdateExportedVariablesFile();
            }

            // Clears the redundancy object's WriteSubsequentFlagOnlyBeforeCompile flag when it was
            // set; nothing happens when the application has no redundancy object.
            UpdateRedundancy(redundancyRef);

            IsUpdating = false;
            CloseWaitForm();
        }

        /// <summary>
        /// Returns a reference to the application's redundancy object, or a default ObjectRef when
        /// the application has none; callers test it with Exists before using it.
        /// </summary>
        private static ObjectRef GetRedundancyObjectFrom(IMetaObjectStub referenceStub)
        {
            var redundancyRefStub = Finder.GetApplicationChildFrom<IRedundancyObject>(referenceStub);
            if (redundancyRefStub is null)
            {
                return default;
            }

            return ObjectRef.ToObjectRef(redundancyRefStub);
        }

        /// <summary>
        /// Renames files in the primary project's directory whose names contain the old
        /// exported-variables file name but not the extension, by appending the extension. A file
        /// is left alone when the renamed target already exists, and nothing happens if the
        /// directory is missing.
        /// </summary>
        private void UpdateExportedVariablesFile()
        {
            var projectCurrentPath = Path.GetDirectoryName(AP.Deps.Engine.Projects.PrimaryProject.Path);
            if (!Directory.Exists(projectCurrentPath))
            {
                return;
            }

            var exportedVariablesFileOldName = Strings.ExportImportOnlineVarsService_OldFileNameExportedVariables;
            var exportedVariablesFileExtension = Strings.ExportImportOnlineVarsService_FileExtension;
            var projectCurrentPathFiles = Directory.GetFiles(projectCurrentPath);
            foreach (var projectCurrentPathFile in projectCurrentPathFiles)
            {
                string projectCurrentPathFileName = Path.GetFileName(projectCurrentPathFile);
                if (projectCurrentPathFileName.Contains(exportedVariablesFileOldName)
                    && !projectCurrentPathFileName.Contains(exportedVariablesFileExtension))
                {
                    var projectCurrentPathFileNewName = projectCurrentPathFileName + exportedVariablesFileExtension;
                    var projectCurrentPathFileNewPath = Path.Combine(projectCurrentPath, projectCurrentPathFileNewName);

                    if (!File.Exists(projectCurrentPathFileNewPath))
                    {
                        File.Move(projectCurrentPathFile, projectCurrentPathFileNewPath);
                    }
                }
            }
        }

        private void UpdateRedundancy(ObjectRef redundancyRef)
        {
            if (redundancyRef.Exists())
            {
                AP.Deps.EditorHelper.TryModifyAndSave<IRedundancyObject2>(redundancyRef, this.UpdateRedundancy);
            }
        }

        /// <summary>
        /// The flag is set only when it is currently true, so an object that is already false is
        /// not touched.
        /// </summary>
        private void UpdateRedundancy(IEditorObject<IRedundancyObject2> redundancyEditor)
        {
            if (redundancyEditor.GetObject(readOnly: false).WriteSubsequentFlagOnlyBeforeCompile)
            {
                redundancyEditor.GetObject(readOnly: false).WriteSubsequentFlagOnlyBeforeCompile = false;
            }
        }

        /// <summary>
        /// Sets the value of parameter 0x40101803 on the master-tool connector to that parameter's
        /// default value, when the parameter exists and its default parses as an int; otherwise
        /// nothing changes.
        /// </summary>
        private void UpdateRevisionNumberOfTheSlaveParameter(IEditorDevice editorDevice)
        {
            IConnector connector = editorDevice.GetObject(readOnly: false).GetMasterToolConnector();
            IParameter8 protocolRevisionParameter = ParameterHelper.GetConnectorParameter(0x40101803, connector);

            if (protocolRevisionParameter is not null &&
                int.TryParse(protocolRevisionParameter.DefaultValue, out int value))
            {
                editorDevice.CreateEditorConnector(connector.ConnectorId).TryUpdateValue(value, 0x40101803);
            }
        }

        /// <summary>
        /// Aligns the parameter sets of the new CPU's explicit connectors with the repository
        /// description of that exact id and version. Parameters missing from the project are added
        /// with their default value, parameters absent from the description are removed except
        /// those in the I/O mapping ranges, and I/O mappings are migrated when the CPU id changed
        /// to one of the four listed ids. Only devices with category 43000 are handled.
        /// </summary>
        private void UpdateCpuExplicitConnectorsParameters(IDeviceObject oldCpuDevObject, IEditorDevice newCpuDevEditor, MigrationIoMapping migrationIoMapping)
        {
            IDeviceObject newCpuDevObject = newCpuDevEditor.GetObject(readOnly: false);

            if (!newCpuDevObject.DeviceInfo.Categories.HasCategory(43000))
            {
                return;
            }

            int projectHandle = AP.PrimaryProject.Handle;
            VeltebexDeviceFilter filter = new VeltebexDeviceFilter(new int[1] { 43000 });
            var devices = AP.Deps.DeviceRepository.GetAllDevices();
            IDeviceDescription newestCpuDevDesc = null;

            // Id and version must both match. If several descriptions match, the last one wins,
            // and at least one must exist, because the loop below iterates its connectors.
            foreach (IDeviceDescription dev in devices)
            {
                if (filter.Match(dev) &&
                    dev.DeviceIdentification.Id == newCpuDevObject.DeviceIdentification.Id &&
                    dev.DeviceIdentification.Version == newCpuDevObject.DeviceIdentification.Version)
                {
                    // Find the description of correct version
                    newestCpuDevDesc = dev;
                }
            }

            // Sub-objects that are not explicit connectors are skipped before a modifiable copy is
            // requested.
            foreach (Guid explicitConnGuid in (newCpuDevObject as IObject).MetaObject.SubObjectGuids)
            {
                IMetaObjectStub explicitConnStub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, explicitConnGuid);
                if (typeof(IExplicitConnector).IsAssignableFrom(explicitConnStub.ObjectType) == false)
                {
                    continue;
                }

                IExplicitConnector newExplicitConn = AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, explicitConnGuid).Object as IExplicitConnector;
                if (newExplicitConn is not null && newExplicitConn.IsExplicit)
                {
                    foreach (IConnector oldExplicitConn in newestCpuDevDesc.Connectors)
                    {
                        if (newExplicitConn.ConnectorId == oldExplicitConn.ConnectorId)
                        {
                            // PEGA PELOS PARAMETROS
                            foreach (IParameter oldparam in oldExplicitConn.HostParameterSet)
                            {
                                // A parameter is added only when no parameter with the same id is
                                // already in the connector; its value is then set to the
                                // description's default, so existing values are kept.
                                bool paramExists = false;

                                foreach (IParameter newparam in newExplicitConn.HostParameterSet)
                                {
                                    if (newparam.Id == oldparam.Id)
                                    {
                                        paramExists = true;
                                    }
                                }

                                if (!paramExists)
                                {
                                    newExplicitConn.HostParameterSet.AddParameter(
                                        oldparam.Id,
                                        oldparam.VisibleName,
                                        oldparam.GetAccessRight(true),
                                        oldparam.GetAccessRight(false),
                                        oldparam.ChannelType,
                                        (oldparam as IParameter10).ParamType);
                                    newExplicitConn.HostParameterSet.GetParameter(oldparam.Id).Value = oldparam.DefaultValue;
                                }
                            }

                            // Ids in the project but not in the description are gathered first and
                            // removed afterwards, because removing them while enumerating the same
                            // set would change the collection being looped over.
                            List<long> toRemoveParam = new List<long>();
                            foreach (IParameter newparam in newExplicitConn.HostParameterSet)
                            {
                                bool toRemove = false;
                                foreach (IParameter oldparam in oldExplicitConn.HostParameterSet)
                                {
                                    if (newparam.Id == oldparam.Id)
                                    {
                                        toRemove = true;
                                    }
                                }

                                if (!toRemove)
                                {
                                    toRemoveParam.Add(newparam.Id);
                                }
                            }

                            if (toRemoveParam.Count > 0)
                            {
                                foreach (long remove in toRemoveParam)
                                {
                                    // IsParameterMappingIo keeps the I/O mapping parameters, ids
                                    // 0x80000700 to 0x8000097F, even when the description no
                                    // longer lists them.
                                    if (!IsParameterMappingIo(remove))
                                    {
                                        newExplicitConn.HostParameterSet.RemoveParameter(remove);
                                    }
                                }
                            }

                            toRemoveParam.Clear();
                        }
                    }
                }

                // Saved for every explicit connector that passed the type check, whether or not
                // its parameters changed.
                AP.Deps.ObjectMgr.SetObject(newExplicitConn.MetaObject, true);

                // I/O mappings are rebuilt only on the integrated I/O connector, only when the ids
                // of the two CPU objects differ, and only for the four listed ids; any other
                // target id leaves the captured bindings unused.
                if (newExplicitConn.MetaObject.Name == "Integrated I/O" ||
                    newExplicitConn.MetaObject.Name == "I/O and Fast I/O")
                {
                    if (oldCpuDevObject.DeviceIdentification.Id != newCpuDevObject.DeviceIdentification.Id)
                    {
                        // MigrationIoMapping
                        if ((newCpuDevObject.DeviceIdentification.Id == XP300.DeviceIdentificationId) ||
                            (newCpuDevObject.DeviceIdentification.Id == XP315.DeviceIdentificationId) ||
                            (newCpuDevObject.DeviceIdentification.Id == XP325.DeviceIdentificationId) ||
                            (newCpuDevObject.DeviceIdentification.Id == XP340.DeviceIdentificationId))
                        {
                            migrationIoMapping.UpdateData(newExplicitConn.MetaObject, newCpuDevObject.DeviceIdentification.Id);
                        }
                    }
                }
            }

            SetProgress(OneThird);
        }

        /// <summary>
        /// Replaces a device found during the tree walk with newestDevDesc. It does nothing when no
        /// candidate was found, or when the version is unchanged and the device is not Modbus.
        /// Module devices are replaced at their nearest non-module ancestor. Modbus devices are
        /// replaced together with their whole subtree, and old-style PROFIBUS slaves are handled by
        /// UpdateSlaveDpPonto when it accepts them.
        /// </summary>
        private void UpdateNextoOrFieldbusDevice(IDeviceObject currentDevObj, IDeviceDescription newestDevDesc, int projectHandle)
        {
            // newestDevDesc is null when device is profibus module.
            if (newestDevDesc is null)
            {
                return;
            }

            IDeviceIdentification currentDevId = currentDevObj.DeviceIdentification;
            IDeviceIdentification newDevId = newestDevDesc.DeviceIdentification;

            // Modbus devices are updated even at the same version, so the subtree replacement
            // always runs for them.
            bool hasDifferentVersion = currentDevId.Version != newDevId.Version;
            bool isModbus = currentDevObj.IsModbus();

            // Doesn't need update.
            if (!hasDifferentVersion && !isModbus)
            {
                return;
            }

            IDeviceObject deviceToUpdate = this.GetCorrectDeviceToUpdate(currentDevObj, projectHandle);
            if (deviceToUpdate is null)
            {
                return;
            }

            if (isModbus)
            {
                // Update all modbus divece, because modbus update change only guid.
                this.UpdateVeltebexModbusDevices(deviceToUpdate, newestDevDesc, projectHandle);
            }
            else
            {
                // Updates Profibus Ponto
                if (UpdateSlaveDpPonto.TryUpdateOldProfibusPonto(currentDevObj, newDevId))
                {
                    return;
                }

                // The ancestor's object guid is replaced with the type, id and version of the
                // description found for the device the walk reached.
                UpdateDeviceObject(projectHandle, deviceToUpdate.MetaObject.ObjectGuid, newDevId.Type, newDevId.Id, null, newDevId.Version);
            }
        }

        /// <summary>
        /// Walks up the parent chain while the identification is a module identification and
        /// returns the first ancestor that is not a module. A device that is not a module is
        /// returned as it is.
        /// </summary>
        private IDeviceObject GetCorrectDeviceToUpdate(IDeviceObject deviceObject, int projectHandle)
        {
            while (deviceObject.DeviceIdentification is IModuleIdentification)
            {
                deviceObject = Stubber.ToStub(projectHandle, deviceObject.MetaObject.ParentObjectGuid).To<IDeviceObject>();
            }

            return deviceObject;
        }

        /// <summary>
        /// Replaces a Modbus device, then each child and grandchild, while keeping the value of
        /// connector parameter 10 on the grandchildren. Values are first collected as name/value
        /// pairs, then restored by object name after replacement. Example: a grandchild named
        /// "Enc1" holding "5" in parameter 10 gets "5" again. If names repeat, the last matching
        /// pair wins.
        /// </summary>
        private void UpdateVeltebexModbusDevices(IDeviceObject currentDevObj, IDeviceDescription newestDevDesc, int projectHandle)
        {
            var enc = new List<KeyValuePair<string, string>>();
            // Only grandchildren are scanned; parameter 10 values on the children themselves are
            // not collected.
            foreach (Guid encId in (currentDevObj as IObject).MetaObject.SubObjectGuids)
            {
                IDeviceObject currentEncodDevObj = CoDeSysDeviceHelper.GetDevice(projectHandle, encId);
                if (currentEncodDevObj is not null)
                {
                    foreach (Guid moduleId in (currentEncodDevObj as IObject).MetaObject.SubObjectGuids)
                    {
                        IDeviceObject currentModuleDevObj = CoDeSysDeviceHelper.GetDevice(projectHandle, moduleId);
                        if (currentModuleDevObj is not null)
                        {
                            foreach (IConnector connector in currentModuleDevObj.Connectors)
                            {
                                var extraParameter = ParameterHelper.GetConnectorParameter(10, connector);
                                if (extraParameter is not null)
                                {
                                    enc.Add(new KeyValuePair<string, string>(currentModuleDevObj.MetaObject.Name, extraParameter.Value));
                                }
                            }
                        }
                    }
                }
            }

            // The parent is replaced first; its children keep their own type, id and module id and
            // only take the parent's new version.
            UpdateDeviceObject(projectHandle, currentDevObj.MetaObject.ObjectGuid, newestDevDesc.DeviceIdentification.Type, newestDevDesc.DeviceIdentification.Id, null, newestDevDesc.DeviceIdentification.Version);
            SetProgress(OneThird);
            foreach (Guid moduleGuid in (currentDevObj as IObject).MetaObject.SubObjectGuids)
            {
                IDeviceObject moduleDevObj = CoDeSysDeviceHelper.GetDevice(projectHandle, moduleGuid);
                if (moduleDevObj is not null)
                {
                    IModuleIdentification devIdentificaiton = moduleDevObj.DeviceIdentification as IModuleIdentification;
                    // The progress value moves between 33 and 66 here, because SetProgress sets an
                    // absolute value rather than adding to it.
                    UpdateDeviceObject(projectHandle, moduleDevObj.MetaObject.ObjectGuid, moduleDevObj.DeviceIdentification.Type, moduleDevObj.DeviceIdentification.Id, devIdentificaiton?.ModuleId, newestDevDesc.DeviceIdentification.Version);
                    SetProgress(OneThird * 2);
                    foreach (Guid encGuid in (moduleDevObj as IObject).MetaObject.SubObjectGuids)
                    {
                        IDeviceObject encDevObj = CoDeSysDeviceHelper.GetDevice(projectHandle, encGuid);
                        if (encDevObj is not null)
                        {
                            IModuleIdentification encIdentification = encDevObj.DeviceIdentification as IModuleIdentification;
                            UpdateDeviceObject(projectHandle, encDevObj.MetaObject.ObjectGuid, encDevObj.DeviceIdentification.Type, encDevObj.DeviceIdentification.Id, encIdentification?.ModuleId, newestDevDesc.DeviceIdentification.Version);

                            // Altera os parâmetros de extra
                            IMetaObject encoderObject = AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, encDevObj.MetaObject.ObjectGuid);
                            // The grandchild is read as a modifiable copy after its replacement,
                            // so the restored value is written onto the new connector parameters.
                            foreach (IConnector connector in (encoderObject.Object as IDeviceObject).Connectors)
                            {
                                var extraParameter = ParameterHelper.GetConnectorParameter(10, connector);
                                if (extraParameter is not null)
                                {
                                    foreach (KeyValuePair<string, string> keyValuePair in enc)
                                    {
                                        if (encDevObj.MetaObject.Name == keyValuePair.Key)
                                        {
                                            extraParameter.Value = keyValuePair.Value;
                                        }
                                    }
                                }
                            }

                            AP.Deps.ObjectMgr.SetObject(encoderObject);

                            SetProgress(OneThird);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registered in UpdateDeviceProject for redundant projects; ignores every added object
        /// that is not a redundancy object.
        /// </summary>
        private void ObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
        {
            if (Stubber.ToStub(e.ProjectHandle, e.ObjectGuid).IsType<IRedundancyObject>())
            {
                UpdateRedundancyObject.OnObjectAdded(sender, e);
            }
        }

        /// <summary>
        /// Decides whether a candidate description can replace the device. For four custom
        /// connector kinds, if the current device has that connector the candidate must offer the
        /// matching connector too, otherwise null is returned. The checks are tried in order and
        /// the first kind the device has decides. A device with none of them accepts any candidate.
        /// For the last kind the device and the description are checked with different numbers, 85
        /// and 80.
        /// </summary>
        private static IDeviceDescription GetCustomDevDesc(IMetaObjectStub stub, IDeviceDescription devDesc)
        {
            // ETHERNET/IP - DEVICE
            if (EthernetIPHelper.HasCustomConnector(stub, 120, "0000 1016", 120, "Nexto.EIP_DEVICE"))
            {
                var hasCustomConnector = EthernetIPHelper.HasConnectorInDevDesc(devDesc, 120, "0000 1016", "Nexto.EIP_DEVICE");
                if (!hasCustomConnector)
                {
                    return null;
                }

                return devDesc;
            }

            // ETHERNET/IP - ADAPTER
            if (EthernetIPHelper.HasCustomConnector(stub, 102, "0000 1016", 102, "Nexto.EIP_ADAPTER"))
            {
                var hasCustomConnector = EthernetIPHelper.HasConnectorInDevDesc(devDesc, 102, "0000 1016", "Nexto.EIP_ADAPTER");
                if (!hasCustomConnector)
                {
                    return null;
                }

                return devDesc;
            }

            // ETHERNET/IP - DEVICE - LEGADO
            if (EthernetIPHelper.HasCustomConnector(stub, 100, "0000 100B", 100, "Nexto.EIP_DEVICE"))
            {
                var hasCustomConnector = EthernetIPHelper.HasConnectorInDevDesc(devDesc, 100, "0000 100B", "Nexto.EIP_DEVICE");
                if (!hasCustomConnector)
                {
                    return null;
                }

                return devDesc;
            }

            // PROFINET - INTERFACE
            if (EthernetIPHelper.HasCustomConnector(stub, 85, "0000 0002", 80, "Nexto.PN_INTERFACE"))
            {
                var hasCustomConnector = EthernetIPHelper.HasConnectorInDevDesc(devDesc, 80, "0000 0002", "Nexto.PN_INTERFACE");
                if (!hasCustomConnector)
                {
                    return null;
                }

                return devDesc;
            }

            return devDesc;
        }

        /// <summary>
        /// True when the id lies in one of five adjacent ranges of 0x80 ids, together covering
        /// 0x80000700 to 0x8000097F. Example: 0x80000850 falls in the 0x80000800 range and returns
        /// true; 0x80000980 returns false.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        private static bool IsParameterMappingIo(long parameterId)
        {
            if ((parameterId >= 0x80000700) &&
                (parameterId < 0x80000780))
            {
                return true;
            }

            if ((parameterId >= 0x80000780) &&
                (parameterId < 0x80000800))
            {
                return true;
            }

            if ((parameterId >= 0x80000800) &&
                (parameterId < 0x80000880))
            {
                return true;
            }

            if ((parameterId >= 0x80000880) &&
                (parameterId < 0x80000900))
            {
                return true;
            }

            if ((parameterId >= 0x80000900) &&
                (parameterId < 0x80000980))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets the six serial parameters 1, 4, 2, 5, 3 and 7 to their defaults when their
        /// current enumeration value is no longer a valid choice. When parameter 1 holds "0" or
        /// "1", it also sets parameter 6 to "3" and parameters 12 and 13 to "0", and for "0" also
        /// parameter 10 to "0". All these parameters must exist on the connector, because the code
        /// uses them without null checks.
        /// </summary>
        private void UpdateComConnector(IExplicitConnector connector)
        {
            var parityParameter = ParameterHelper.GetConnectorParameter(1, connector);
            var para = new List<IParameter>()
            {
                parityParameter,
                ParameterHelper.GetConnectorParameter(4, connector),
                ParameterHelper.GetConnectorParameter(2, connector),
                ParameterHelper.GetConnectorParameter(5, connector),
                ParameterHelper.GetConnectorParameter(3, connector),
                ParameterHelper.GetConnectorParameter(7, connector),
            };

            // Only enumeration parameters are checked; the current value is compared by visible
            // name with the allowed values, so a value the new description no longer offers falls
            // back to the default.
            para.ForEach((param) =>
            {
                if (param.IsEnumeration)
                {
                    var vls = (param as IEnumerationDataElement).EnumerationValues.Select(value => value.VisibleName);
                    var currentVal = param.EnumerationValue.VisibleName;

                    if (!vls.Contains(currentVal))
                    {
                        param.Value = param.DefaultValue;
                    }
                }
            });

            if (parityParameter.Value == "0" || parityParameter.Value == "1")
            {
                var rtsParameter = ParameterHelper.GetConnectorParameter(6, connector);
                var rtsTimeDelayParameter = ParameterHelper.GetConnectorParameter(12, connector);
                var wd = ParameterHelper.GetConnectorParameter(13, connector);
                var baudMask = ParameterHelper.GetConnectorParameter(10, connector);

                rtsParameter.Value = "3";
                rtsTimeDelayParameter.Value = "0";
                wd.Value = "0";

                if (parityParameter.Value == "0")
                {
                    baudMask.Value = "0";
                }
            }
        }

        /// <summary>
        /// Sets parameter 16 to "True" only when the validation options mark the connector as
        /// always enabled and no parameters were captured for it before the replacement. Captured
        /// parameters, or a connector that is not always enabled, leave it unchanged.
        /// </summary>
        private static void UpdateEthConnector(IDeviceObject cpuDevice, IExplicitConnector newEthConnector, IParameterSet oldEthParameters)
        {
            var validation = EthernetValidationOptionsFactory.Create(cpuDevice, newEthConnector);
            var isAlwaysEnabled = validation.HasFlag(EthernetValidationOptions.AlwaysEnabled);
            var isEthernetParameterUnavailable = oldEthParameters is null;
            var applyDefaultValue = isAlwaysEnabled && isEthernetParameterUnavailable;

            if (applyDefaultValue)
            {
                ParameterHelper.GetConnectorParameter(16, newEthConnector).Value = bool.TrueString;
            }
        }

        /// <summary>
        /// Replaces the CPU with the identification chosen for the PLC and the cluster flag, and
        /// then redraws its shape in the diagram editor when one is open. Events grouping and
        /// redundancy parameters are rebuilt after the replacement, because they must read the new
        /// CPU's parameter definitions.
        /// </summary>
        private static void UpdateCpuFrom(IMetaObjectStub referenceStub, bool isClusterRedundant)
        {
            var identification = CoDeSysDeviceHelper.GetCpuIdentificationByPlc(Finder.GetPlcDeviceIdentificationFrom(referenceStub), isClusterRedundant);
            var cpuStub = AP.NextoSystem.GetCpuDeviceFrom(referenceStub);
            int projectHandle = cpuStub.ProjectHandle;
            var cpuGuid = cpuStub.ObjectGuid;
            var cpuRef = new ObjectRef(projectHandle, cpuGuid);
            UpdateDeviceObject(projectHandle, cpuGuid, identification.Type, identification.Id, null, identification.Version);
            AP.Deps.DiagramEditorService.FindDiagramEditorViewFrom(referenceStub)?.UpdateDeviceShape(cpuRef);

            UpdateEventsGrouping(cpuStub);
            UpdateRedundancyParameters(cpuStub);
        }

        /// <summary>
        /// Updates the first CPU with category 43000 that is not marked primary; SetPrimaryCpu must
        /// have run first, or the wrong CPU could be chosen. Nothing happens when no such CPU
        /// exists.
        /// </summary>
        private static void UpdateCpuRedundant(int projectHandle)
        {
            var dev = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 43000)
                .Where(device => !RedundancyHelper.IsPrimaryCpu(projectHandle, device.MetaObject.ObjectGuid))
                .FirstOrDefault();
            if (dev is not null)
            {
                UpdateDeviceObject(dev);
            }
        }

        /// <summary>
        /// Replaces the device with the newest repository description of the same type and id,
        /// passing the module id when that description has a module identification. Nothing happens
        /// when the repository has no such description.
        /// </summary>
        private static void UpdateDeviceObject(IDeviceObject deviceObject)
        {
            IDeviceDescription devDesc = CoDeSysDeviceHelper.GetNewestDeviceDescription(deviceObject.DeviceIdentification.Type, deviceObject.DeviceIdentification.Id);
            if (devDesc is not null)
            {
                IDeviceIdentification devId = devDesc.DeviceIdentification;
                IModuleIdentification modId = devId as IModuleIdentification;
                int type = devId.Type;
                string id = devId.Id;
                string moduleId = modId?.ModuleId;
                string version = devId.Version;

                IMetaObjectStub deviceStub = Stubber.ToStub(deviceObject);
                UpdateDeviceObject(deviceStub.ProjectHandle, deviceStub.ObjectGuid, type, id, moduleId, version);
            }
        }

        /// <summary>
        /// Central replace routine: checks imported-object tracking, runs matching before-update
        /// actions, runs the replace-device command and then re-syncs the CPU's integrated I/O
        /// connectors. Throws ArgumentNullException for a null id or version.
        /// </summary>
        private static void UpdateDeviceObject(int projectHandle, Guid objectGuid, int deviceType, string deviceId, string moduleId, string version)
        {
            if (deviceId is null)
            {
                throw new ArgumentNullException(nameof(deviceId));
            }

            if (version is null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            IObjectsImportedManager manager = SafetySupport.Plugin.AP.ObjectsImported;
            Guid[] guidsToSuspend = null;

            if (manager is not null)
            {
                // For this one device id, tracking is suspended for the device and its first
                // application descendant during the replacement instead of skipping it. Any other
                // device that is tracked as imported is not replaced at all.
                if (deviceId == NX3810.DeviceIdentificationId)
                {
                    // manter o ObjectImported habilitado na drop especificamente nessa finalidade, para que seja possível
                    // preservar o código de lógicas de segurança já pré-configuradas, porem nonSafety.
                    Guid applicationChildGuid = AP.Deps.ObjectMgr.GetDescendants(projectHandle, objectGuid)
                        .Where(stub => typeof(IApplicationObject).IsAssignableFrom(stub.ObjectType))
                        .Select(stub => stub.ObjectGuid)
                        .FirstOrDefault();

                    guidsToSuspend = new[] { objectGuid, applicationChildGuid };
                    manager.Suspend(guidsToSuspend);
                }
                else
                {
                    if (manager.IsObjectImported(projectHandle, objectGuid))
                    {
                        return;
                    }
                }
            }

            // The finally block resumes the same guids that were suspended, even when a
            // before-update action or the command throws.
            try
            {
                foreach (var beforeUpdate in _beforeUpdateDevices)
                {
                    if (beforeUpdate.Match(deviceType, deviceId))
                    {
                        beforeUpdate.Action.Invoke(projectHandle, objectGuid);
                    }
                }

                string[] commandParams = null;
                // The module argument is inserted just before the object guid, so the guid stays
                // the last argument in both layouts.
                if (moduleId is not null)
                {
                    commandParams = new string[]
                    {
                        projectHandle.ToString(CultureInfo.InvariantCulture),
                        deviceType.ToString(CultureInfo.InvariantCulture),
                        deviceId,
                        version,
                        "-M=" + moduleId,
                        objectGuid.ToString(),
                    };
                }
                else
                {
                    commandParams = new string[]
                    {
                        projectHandle.ToString(CultureInfo.InvariantCulture),
                        deviceType.ToString(CultureInfo.InvariantCulture),
                        deviceId,
                        version,
                        objectGuid.ToString(),
                    };
                }

                ((ICommandManager2)AP.Deps.Engine.CommandManager).ExecuteCommand(CodesysGuids.OriginalReplaceDeviceCommandGuid, commandParams);
                // Runs after every replacement, for whichever device was replaced, and always
                // works on the CPU of the primary project.
                UpdateExplicitConnectors();
            }
            finally
            {
                if (guidsToSuspend is not null)
                {
                    manager.Resume(guidsToSuspend);
                }
            }
        }

        /// <summary>
        /// Copies the values of twelve parameters from the CPU's current repository description
        /// onto its integrated I/O explicit connectors, recursing into sub-elements. A connector is
        /// saved with a change flag that is true only if some value differed. Every explicit
        /// connector in the description with one of the two names must have a same-named explicit
        /// connector on the CPU, because First throws otherwise.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        private static void UpdateExplicitConnectors()
        {
            var tool = false;
            var explicitConnectorToUpdate = new[] { "Integrated I/O", "I/O and Fast I/O" };
            var idsParameterToUpdate = new long[]
            {
                0x80000000,
                0x80000100,
                0x80000200,
                0x80000300,
                0x80000400,
                0x80000500,
                0x80000600,
                0x80000700,
                0x80000780,
                0x80000800,
                0x80000880,
                0x80000900,
            };
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(AP.Deps.Engine.Projects.PrimaryProject.Handle);
            var devDesc = ComponentManager.Singleton.GetSystemInstance<IDeviceRepository>().GetDevice(cpuDevice.DeviceIdentification);

            if (devDesc is not null)
            {
                foreach (IConnector conn in devDesc.Connectors.Cast<IConnector>().Where((connector) => connector.IsExplicit && explicitConnectorToUpdate.Contains(connector.VisibleInterfaceName)))
                {
                    tool = false;
                    var hostParam = conn.HostParameterSet;
                    // The connector is read twice: the plain object is used to test which ids
                    // exist, and the modifiable copy receives the values and is saved.
                    var explicitConnector = cpuDevice.GetExplicitConnectors().Where((explicitCon) => explicitCon.VisibleInterfaceName.Equals(conn.VisibleInterfaceName)).First();
                    var connHost = explicitConnector.HostParameterSet;
                    var explicitConnectorMeta = AP.Deps.ObjectMgr.GetObjectToModify(explicitConnector.MetaObject);
                    var connMetaHost = (explicitConnectorMeta.Object as IConnector).HostParameterSet;

                    // Walks both element trees by identifier and overwrites each leaf value of the
                    // second argument that differs from the first; tool records that at least one
                    // value changed.
                    void CopyParameterValues(IDataElement newpara, IDataElement oldpara)
                    {
                        if (newpara.HasSubElements)
                        {
                            foreach (IDataElement subElement in newpara.SubElements)
                            {
                                CopyParameterValues(subElement, oldpara.SubElements[subElement.Identifier]);
                            }
                        }
                        else if (oldpara.Value != newpara.Value)
                        {
                            tool = true;
                            oldpara.Value = newpara.Value;
                        }
                    }

                    // Only ids present in both the description and the project connector are
                    // copied; other ids are left as they are.
                    foreach (var ids in idsParameterToUpdate)
                    {
                        if (hostParam.Contains(ids) && connHost.Contains(ids))
                        {
                            var oldpara = hostParam.GetParameter(ids);
                            var newpara = connMetaHost.GetParameter(ids);

                            CopyParameterValues(oldpara, newpara);
                            UpdateParameterValues(oldpara, newpara);
                        }
                    }

                    AP.Deps.ObjectMgr.SetObject(explicitConnectorMeta, tool);
                }
            }
        }

        /// <summary>
        /// Removes the integrated I/O GVL when it exists, suspending modification prevention for
        /// its guid first so the removal is allowed.
        /// </summary>
        private void RemoveIntegratedIoGvl(IProject project)
        {
            Guid integratedIoGvlGuid = IoConnectorCommon.IntegratedIoGvlGuid;
            var preventObjectModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();

            if (AP.Deps.ObjectMgr.ExistsObject(project.Handle, integratedIoGvlGuid))
            {
                preventObjectModification.Suspend(integratedIoGvlGuid);
                AP.Deps.ObjectMgr.RemoveObject(project.Handle, integratedIoGvlGuid);
            }
        }

        /// <summary>
        /// Applies only to one CPU id. It removes the UpdateDigitalIO POU and its call in MainPrg,
        /// suspending modification prevention around each change. Only a call preceded by a line
        /// feed is removed from the text, while the check before it looks for the call without one.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        private void RemoveUpdateDigitalIO(IProject project, IDeviceObject cpu)
        {
            if (cpu.DeviceIdentification.Id != NX5101.DeviceIdentificationId)
            {
                return;
            }

            var preventObjectModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();

            // Remove the UpdateDigitalIO function block (from this project)
            string functionName = "UpdateDigitalIO";
            if (PouHelper.ExistsPou(project.Handle, functionName))
            {
                Guid functionGuid = PouHelper.GetPOUObject(functionName).MetaObject.ObjectGuid;

                preventObjectModification.Suspend(functionGuid);
                AP.Deps.ObjectMgr.RemoveObject(project.Handle, functionGuid);
                preventObjectModification.Resume(functionGuid);
            }

            // Remove the call of function UpdateDigitalIO (from MainPrg that was created in this project)
            if (PouHelper.ExistsPou(project.Handle, "MainPrg"))
            {
                var mainPrgMetaObject = PouHelper.GetPOUObject("MainPrg").MetaObject;
                preventObjectModification.Suspend(mainPrgMetaObject.ObjectGuid);
                var mainPrgReadOnly = (IPOUObject)AP.Deps.ObjectMgr.GetObjectToModify(mainPrgMetaObject).Object;
                string impl = (mainPrgReadOnly.Implementation as ISTImplementationObject)?.TextDocument?.Text;

                if (impl is not null && impl.Contains($"{functionName}();"))
                {
                    var toStripe = $"\n{functionName}();";
                    (mainPrgReadOnly.Implementation as ISTImplementationObject).TextDocument.Text = impl.Replace(toStripe, string.Empty);
                }

                AP.Deps.ObjectMgr.SetObject(mainPrgReadOnly.MetaObject, true);
                preventObjectModification.Resume(mainPrgMetaObject.ObjectGuid);
            }
        }

        /// <summary>
        /// Rebuilds the events-grouping list parameters on the CPU's module connector. Each
        /// existing parameter from FirstParameterId to FirstParameterId + MaxCount - 1 is removed
        /// and added again with the shape of the list's default parameter, then the old leaf values
        /// are copied back by identifier. Example: FirstParameterId 100 and MaxCount 3 give ids
        /// 100, 101 and 102. A CPU without the list header is left unchanged.
        /// </summary>
        private static void UpdateEventsGrouping(IMetaObjectStub cpuStub)
        {
            var cpuObject = cpuStub.To<IDeviceObject>();

            // Configure the parameter updater to treat the variable group parameter.
            var mode = cpuObject.GetNextoCpuConnectorModuleType();
            var parameterId = 0x80016500L;
            var connector = cpuObject.Connectors.GetConnector(mode);
            var listDescriptor = AP.Deps.DeviceAdapterFactory.GetParametersListHeader(connector, parameterId);

            if (listDescriptor is null)
            {
                // Event Grouping not available in the current cpu version.
                return;
            }

            // The template is read from the CPU object before the modifiable copy is taken, and
            // every rebuilt list entry takes its name, access rights, channel and type from it.
            var activeVariableGroupIdParameter = connector.HostParameterSet.GetParameter(listDescriptor.DefaultParameterId) as IParameter10;
            int addParams = listDescriptor.MaxCount;
            long firstParameterId = listDescriptor.FirstParameterId;

            var meta = AP.Deps.ObjectMgr.GetObjectToModify(cpuObject.MetaObject);
            var connectorReadOnly = (meta.Object as IDeviceObject).Connectors.GetConnector(mode);
            for (long parameterIdDelta = firstParameterId; parameterIdDelta < firstParameterId + addParams; parameterIdDelta++)
            {
                // Ids not already present are not created; only existing entries are rebuilt.
                if (connectorReadOnly.HostParameterSet.Contains(parameterIdDelta))
                {
                    var existingParameter = connectorReadOnly.HostParameterSet.GetParameter(parameterIdDelta);

                    // Rebuild child elements.
                    connectorReadOnly.HostParameterSet.RemoveParameter(parameterIdDelta);
                    connectorReadOnly.HostParameterSet.AddParameter(
                        parameterIdDelta,
                        activeVariableGroupIdParameter.VisibleName,
                        activeVariableGroupIdParameter.GetAccessRight(true),
                        activeVariableGroupIdParameter.GetAccessRight(false),
                        activeVariableGroupIdParameter.ChannelType,
                        activeVariableGroupIdParameter.ParamType);

                    var newParameter = connectorReadOnly.HostParameterSet.GetParameter(parameterIdDelta);
                    // The old parameter was fetched before its removal, so its values are still
                    // available to copy into the rebuilt entry.
                    RestoreEventsGroupingMappingValues(newParameter.SubElements, existingParameter.SubElements, newParameter);
                }
            }

            AP.Deps.ObjectMgr.SetObject(meta, true);
        }

        /// <summary>
        /// Resets parameters 14 to 17 of the redundancy connector to their default values, and
        /// saves with a flag that is true only if a value changed. CPUs without that connector,
        /// without a sectioned parameter set, or without the "Redundancy Parameters" section are
        /// left unchanged.
        /// </summary>
        private static void UpdateRedundancyParameters(IMetaObjectStub cpuStub)
        {
            // O CPPM apresenta 4 parametros de Redundancia.
            // Esses parametros obtem o valor default da cpu, apenas no momento de atualizacao do projeto.
            if (cpuStub is null || !cpuStub.IsType<IDeviceObject>())
            {
                return;
            }

            var cpuObject = cpuStub.To<IDeviceObject>();

            var nextoRedundancyConnector = cpuObject.Connectors.GetConnector("Nexto.Redundancy");
            if (nextoRedundancyConnector is null)
            {
                return;
            }

            var paramsHostSet = nextoRedundancyConnector.HostParameterSet as IParameterSet2;
            if (paramsHostSet is null)
            {
                // Projeto Legado.
                return;
            }

            var redundacyParametersSession = paramsHostSet.GetTopLevelSections().FindSection("Redundancy Parameters");
            if (redundacyParametersSession is null)
            {
                // Projeto Legado.
                return;
            }

            // Reinicia os valores padroes da interface
            bool updateObjectStub = false;
            var idsCandidates = new List<long>
            {
                14,
                15,
                16,
                17,
            };

            foreach (var id in idsCandidates)
            {
                var parameter = nextoRedundancyConnector.HostParameterSet?.GetParameter(id);
                if (parameter is not null && parameter.Value != parameter.DefaultValue)
                {
                    parameter.Value = parameter.DefaultValue;
                    updateObjectStub = true;
                }
            }

            cpuObject.MetaObject.Save(updateObjectStub);
        }

        /// <summary>
        /// Copies leaf values from oldElements into newParameter for every element identifier
        /// present in both collections, using a culture-sensitive comparison. A leaf is addressed
        /// from newParameter's top level by at most two identifiers: its own, or its immediate
        /// parent's followed by its own. Elements found only in the new definition keep their new
        /// defaults.
        /// </summary>
        private static void RestoreEventsGroupingMappingValues(
            IDataElementCollection newElements,
            IDataElementCollection oldElements,
            IParameter newParameter,
            string parentElementIdentifier = null)
        {
            // Get elements that exist on both sets to preserve their values.
            var equalElements = newElements.Cast<IDataElement>().SelectMany((newElement) =>
                    oldElements.Cast<IDataElement>(),
                    (newElement, oldElement) => new
                    {
                        newElement,
                        oldElement,
                    })
                .Where((c) => c.newElement.Identifier.Equals(c.oldElement.Identifier, StringComparison.CurrentCulture))
                .Select((c) => new
                {
                    parent = c.newElement,
                    subElement = c.oldElement,
                });

            // The pairs come from a cross join of the two collections, so each new element is
            // matched with every old element that has the same identifier.
            foreach (var item in equalElements)
            {
                if (item.parent.HasSubElements)
                {
                    RestoreEventsGroupingMappingValues(item.parent.SubElements, item.subElement.SubElements, newParameter, item.parent.Identifier);
                }
                else
                {
                    string idControl = string.IsNullOrEmpty(parentElementIdentifier) ? item.parent.Identifier : parentElementIdentifier;
                    string idSubControl = string.IsNullOrEmpty(parentElementIdentifier) ? null : item.parent.Identifier;
                    if (string.IsNullOrEmpty(idSubControl))
                    {
                        newParameter.SubElements[idControl].Value = item.subElement.Value;
                    }
                    else
                    {
                        newParameter.SubElements[idControl].SubElements[idSubControl].Value = item.subElement.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Raises QueryRemovingObjects so subscribers can add objects to remove, then keeps only
        /// those that are descendants of the PLC that referenceStub belongs to. With no subscribers
        /// the result is empty.
        /// </summary>
        private IEnumerable<IMetaObjectStub> GetObjectsToRemoveFrom(IMetaObjectStub referenceStub)
        {
            var plcDeviceStub = Finder.GetPlcDeviceFrom(referenceStub);
            var args = new QueryRemovingObjectsEventArgs(plcDeviceStub);
            this.QueryRemovingObjects?.Invoke(this, args);

            return Stubber.ToStubs(args.GetObjects())
                .WhereAreDescendantsFromPlc(referenceStub);
        }

        public event EventHandler<QueryRemovingObjectsEventArgs> QueryRemovingObjects;

        public event EventHandler<ResolvingLegacyCodeEventArgs> ResolvingLegacyCode;

        /// <summary>
        /// Each object's modification prevention is suspended before it is removed, so protected
        /// objects can be removed too.
        /// </summary>
        private void RemoveObjects(IMetaObjectStub referenceStub)
        {
            foreach (var stub in this.GetObjectsToRemoveFrom(referenceStub))
            {
                AP.Deps.PreventObjectModification.Suspend(stub.ObjectGuid);
                AP.Deps.ObjectMgr.RemoveObject(stub.ProjectHandle, stub.ObjectGuid);
            }
        }

        /// <summary>
        /// Runs every registered parameter updater on the replaced tree, in the order
        /// AP.Deps.ParameterUpdaters returns them.
        /// </summary>
        private void ExecuteAllParameterUpdaters(IMetaObjectStub plcDeviceStub)
        {
            foreach (var parameterUpdater in AP.Deps.ParameterUpdaters)
            {
                parameterUpdater.Update(plcDeviceStub);
            }
        }

        private void RemoveInappropriateGVLs(IMetaObjectStub appStub)
        {
            if (CompactPlc.HasDevice(appStub))
            {
                foreach (var toRemove in InappropriateGVLsToRemove)
                {
                    var gvlStub = Finder.GetGvlFrom(appStub, toRemove);
                    if (gvlStub is not null)
                    {
                        AP.Deps.PreventObjectModification.RemoveObject(gvlStub);
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when the OEM feature reports it for the target's identification: connector
        /// parameter 0x80000016 is removed from every descendant device of type 40065 that is not a
        /// CPU, and a device is saved only when something was removed.
        /// </summary>
        private void RemoveDiagnosticParameter(IMetaObjectStub appStub)
        {
            IMetaObjectStub targetDevice = AP.NextoSystem.GetTargetDeviceFrom(appStub);
            IDeviceIdentification targetIdentification = targetDevice.GetDeviceIdentification();

            // Gambiarra para remover variavel de diagnóstico do LIO dos NX3810 na versão 1.0.4.3.
            if (AP.Deps.OemFeatures.GetRemoveDiagnosticVariableParameter(targetIdentification))
            {
                var stubs = targetDevice.GetDescendants(ParentOptions.RecursiveBeginningFromRoot).WhereIsOfType<IDeviceObject>();
                foreach (var stub in stubs)
                {
                    var currentDevice = stub.To<IDeviceObject>();
                    if (currentDevice is not null)
                    {
                        if (currentDevice.DeviceIdentification.Type == 40065 && !AP.NextoSystem.Looks.Cpu.IsDevice(currentDevice.DeviceIdentification))
                        {
                            IDeviceObject deviceToModify = currentDevice.GetModifyCopy();
                            bool hasChange = false;

                            foreach (IConnector connector in deviceToModify.Connectors)
                            {
                                const long DiagnosticParameter = 0x80000016;
                                if (connector.HostParameterSet.Contains(DiagnosticParameter))
                                {
                                    connector.HostParameterSet.RemoveParameter(DiagnosticParameter);
                                    hasChange = true;
                                }
                            }

                            if (hasChange)
                            {
                                deviceToModify.MetaObject.Save(hasChange);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises ResolvingLegacyCode once for each POU and GVL of the PLC, so subscribers can
        /// rewrite old code. The two PLC ids tested below are excluded, and nothing is raised when
        /// there are no subscribers.
        /// </summary>
        private void ResolveLegacyCode(IMetaObjectStub plcDeviceStub)
        {
            IDeviceIdentification plcIdentification = NextoDeviceHelper.GetNextoPlcDeviceIdentificationFrom(plcDeviceStub);
            IEnumerable<IMetaObjectStub> stubs = plcDeviceStub.GetPlcObjectsFrom().WhereIsAnyTypes<IPOUObject, IGVLObject>();

            bool isXpsR0 = plcIdentification?.Id == "160E A100";
            bool isXpsR1 = plcIdentification?.Id == "160E A101"; // identification on real nxs_rior1 cpu dut.
            bool isXpsr1 = isXpsR0 || isXpsR1;

            if (this.ResolvingLegacyCode is not null && !isXpsr1)
            {
                foreach (IMetaObjectStub stub in stubs)
                {
                    var args = new ResolvingLegacyCodeEventArgs(plcDeviceStub, stub.ObjectGuid);
                    this.ResolvingLegacyCode.Invoke(this, args);
                }
            }
        }

        /// <summary>
        /// Post-order traversal: all descendants are yielded before their parent, and the given
        /// root comes last. When a stub cannot be found its children are not visited, but the null
        /// itself is still yielded, so callers must check each item.
        /// </summary>
        [Obsolete("MULTI-TARGET. Use IMetaObjectStub.GetDescendants()")]
        private static IEnumerable<IMetaObjectStub> GetAllObjectsAsStubFromLeavesToGivenRoot(int projectHandle, Guid objectGuid)
        {
            IMetaObjectStub objectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);

            if (objectStub is not null)
            {
                foreach (Guid guid in objectStub.SubObjectGuids)
                {
                    foreach (IMetaObjectStub objectGuidStut in GetAllObjectsAsStubFromLeavesToGivenRoot(projectHandle, guid))
                    {
                        yield return objectGuidStut;
                    }
                }
            }

            yield return objectStub;
        }

        /// <summary>
        /// Shows the wait form parented to the main frame window and applies the last stored
        /// progress value; calling it while a form is already open does nothing.
        /// </summary>
        private static void OpenWaitForm()
        {
            if (_waitForm == null)
            {
                _waitForm = new WaitForm();
                _waitForm.Show(AP.Deps.FrameForm.Handle, string.Format(CultureInfo.InvariantCulture, Strings.ProjectUpdate_WaitToUpdating, ProductOEMCustomization.Name), Strings.ProjectUpdate_WaitTitle);
                SetWaitFormProgress();
            }
        }

        /// <summary>
        /// The form is closed with a delay and the field is cleared at once, so a later
        /// OpenWaitForm creates a new form.
        /// </summary>
        private static void CloseWaitForm()
        {
            if (_waitForm != null)
            {
                _waitForm.CloseDelayed();
                _waitForm = null;
            }
        }

        private static void SetWaitFormProgress()
        {
            if (_waitForm != null)
            {
                _waitForm.ProgressBar = (int)_currentWaitFormProgress;
            }
        }

        /// <summary>
        /// Stores the absolute percentage and updates the bar when a form is open; the value is
        /// truncated to an int, so 33.33 shows as 33.
        /// </summary>
        private static void SetProgress(double value)
        {
            _currentWaitFormProgress = value;
            SetWaitFormProgress();
        }

        /// <summary>
        /// Returns the SOE enable/disable sub-element of parameter 0x80000502 from the first
        /// connector that has that parameter, or null when no connector has it.
        /// </summary>
        private static IDataElement GetSoeDataElementFromDevice(IDeviceObject devCpu)
        {
            IDataElement dataElement = null;
            foreach (IConnector connector in devCpu.Connectors)
            {
                if (connector is not null)
                {
                    IParameter soeIdParam = connector.HostParameterSet.GetParameter(0x80000502);
                    if (soeIdParam is not null)
                    {
                        dataElement = soeIdParam.SubElements["SOE_SERVICE_ENABLE_DISABLE"];
                        break;
                    }
                }
            }

            return dataElement;
        }

        /// <summary>
        /// For each explicit connector of the device, moves child devices that carry a common CAN
        /// or Ethernet interface under a fieldbus device. The CAN baud rate is updated only when a
        /// new fieldbus device was created.
        /// </summary>
        private static void UpdateCommonConnectorsChildrenFrom(IMetaObjectStub referenceStub)
        {
            var explicitConnectorStubs = NextoDeviceHelper.GetExplicitConnectorsFrom(referenceStub);
            foreach (var conn in explicitConnectorStubs)
            {
                UpdateCommonCanChildren(conn);
                UpdateCommonNetChildren(conn);
            }
        }

        private static void UpdateCommonCanChildren(IMetaObjectStub conn)
        {
            if (!conn.IsExplicitConnector(15))
            {
                return;
            }

            if (UpdateCommonConnectorsChildren(conn, CanBus.DeviceLook, "Common.CANbus"))
            {
                UpdateCanBaudRate(conn);
            }
        }

        private static void UpdateCommonNetChildren(IMetaObjectStub conn)
        {
            if (!conn.IsExplicitConnector(60000))
            {
                return;
            }

            UpdateCommonConnectorsChildren(conn, EthernetAdapter.DeviceLook, "Common.Ethernet");
        }

        /// <summary>
        /// Moves each child device that has a child connector with the given interface name under a
        /// fieldbus device. The child is copied to a stream, removed, and pasted into an existing
        /// fieldbus child of the connector, or into a newly created one of the newest version.
        /// Returns true only when a fieldbus device was created. If no fieldbus device can be found
        /// or created, the removed child is not pasted back.
        /// </summary>
        private static bool UpdateCommonConnectorsChildren(IMetaObjectStub connStub, DeviceLook fieldbusDevice, string connInterfaceName)
        {
            if (connStub is null || connStub.SubObjectGuids.Length == 0)
            {
                return false;
            }

            int projectHandle = connStub.ProjectHandle;
            var projectStru = AP.GetProjectStructure(projectHandle);
            bool createdFieldbus = false;

            foreach (var deviceStub in connStub.GetChildren())
            {
                if (!HasCommonInterfaceName(deviceStub, connInterfaceName))
                {
                    continue;
                }

                // update copy in .ST
                using (MemoryStream s = new MemoryStream())
                {
                    // The node is copied before it is removed, because the stream is the only copy
                    // left once RemoveNodes has run.
                    IPSNode @new = null;
                    IPSNode[] old = new IPSNode[] { deviceStub.ToPSNode() };
                    projectStru.CopyToStream(old, s, true);
                    projectStru.RemoveNodes(old);
                    if (TryGetFieldbusNode(ref @new, fieldbusDevice))
                    {
                        s.Seek(0, SeekOrigin.Begin);

                        @new.PasteFromStream(s, null, null);
                    }
                }
            }

            // Stays false when an existing fieldbus device was reused for every child, or when the
            // connector had no matching children.
            return createdFieldbus;

            bool HasCommonInterfaceName(IMetaObjectStub stub, string interfaceName)
            {
                if (!stub.IsType<IDeviceObject>())
                {
                    return false;
                }

                return stub.To<IDeviceObject>(false).Connectors.GetConnector(interfaceName, ConnectorRole.Child) is not null;
            }

            // try finding the fieldbus among existing children
            IPSNode FindFieldbusNode() => connStub.GetChildren().Where(fieldbusDevice.IsDevice).Select(ToPSNode).FirstOrDefault();

            // try to find the newest fieldbus and create it
            IPSNode CreateFieldbusNode()
            {
                var id = CoDeSysDeviceHelper.GetNewestDeviceIdentification(fieldbusDevice.IsDevice);
                if (id is null)
                {
                    return null;
                }

                try
                {
                    // A fresh guid is created first so the new node can be found by it after
                    // CreateAndAddDeviceToProject; a constraint exception while adding means no
                    // fieldbus device is returned.
                    var guid = Guid.NewGuid();
                    CoDeSysDeviceHelper.CreateAndAddDeviceToProject(projectHandle, connStub.ObjectGuid, id, null, guid, null, -1);
                    createdFieldbus = true;
                    return projectStru.FindNode(guid);
                }
                catch (AddObjectConstraintException)
                {
                    return null;
                }
            }

            bool TryGetFieldbusNode(ref IPSNode fieldbusNode, DeviceLook fieldbus)
            {
                // An existing fieldbus child is preferred; a new one is created only when none is
                // found.
                fieldbusNode = fieldbusNode ?? FindFieldbusNode() ?? CreateFieldbusNode();
                return fieldbusNode is not null;
            }
        }

        private static IPSNode ToPSNode(IMetaObjectStub stub) => stub.ToPSNode();

        /// <summary>
        /// Signature of a before-update action; it receives the project handle and guid of the
        /// device about to be replaced.
        /// </summary>
        public delegate void BeforeUpdateDeviceAction(int projectHandle, Guid objectGuid);

        /// <summary>
        /// One registered before-update action together with the device type and id it applies to.
        /// </summary>
        private class BeforeUpdateDevice
        {
            public int DeviceType { get; set; }

            public string DeviceId { get; set; }

            public BeforeUpdateDeviceAction Action { get; set; }

            /// <summary>
            /// True only for an exact type match and an ordinal, case-sensitive id match.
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
        /// Keeps the I/O mapping bindings read from the old CPU and rebuilds them as bindings of
        /// the new CPU's type. ReadData must run before the CPU is replaced and UpdateData
        /// afterwards, with the new integrated I/O connector.
        /// </summary>
        private class MigrationIoMapping
        {
            /// <summary>
            /// Adapter built for every supported mapping binding type; it both loads the old
            /// bindings and saves the migrated ones.
            /// </summary>
            [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
            private readonly IDeviceAdapter _deviceAdapter = AP.Deps.DeviceAdapterFactory.Create(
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
                typeof(XP35xIoMappingsRtdInputsBinding));

            /// <summary>
            /// Starts empty, so UpdateData saves nothing when ReadData was never called or failed.
            /// </summary>
            [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
            private IDeviceBinding[] _deviceBindings = new IDeviceBinding[0];

            /// <param name="projectHandle">The project handle.</param>
            /// <param name="objectGuids">The objects of the device.</param>
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TODO: Fix and remove this when possible.")]
            public void ReadData(int projectHandle, IEnumerable<Guid> objectGuids)
            {
                // Any exception while loading is swallowed, and the previous array, empty by
                // default, is kept.
                try
                {
                    this._deviceBindings = this._deviceAdapter.LoadDevices(projectHandle, objectGuids).ToArray();
                }
                catch
                {
                }
            }

            /// <param name="metaObjectExplicitConnector">The metaObject used in the save operation.</param>
            /// <param name="deviceIdentificationId">The Id of the new target CPU device.</param>
            public void UpdateData(IMetaObject metaObjectExplicitConnector, string deviceIdentificationId)
            {
                // The migrated bindings are produced lazily while SaveDevices enumerates them.
                // Each old binding of a known kind becomes a new binding for the target id, bound
                // to the given connector and carrying over its channel name, data type,
                // description, index and variable name. Kinds that have no class for the target id
                // are dropped.
                this._deviceAdapter.SaveDevices(GetMigratedDevices(), SaveMode.UseDefaultCopyRules, true);

                IEnumerable<IDeviceBinding> GetMigratedDevices()
                {
                    foreach (IDeviceBinding device in this._deviceBindings)
                    {
                        switch (device)
                        {
                            case CommonIoMappingsDigitalInputsBinding deviceToMigrate:
                                if (GetNewDigitalInputsBinding(deviceIdentificationId) is CommonIoMappingsDigitalInputsBinding newCpu1)
                                {
                                    newCpu1.SetDeviceBinding(metaObjectExplicitConnector);
                                    newCpu1.ChannelName = deviceToMigrate.ChannelName;
                                    newCpu1.DataType = deviceToMigrate.DataType;
                                    newCpu1.Description = deviceToMigrate.Description;
                                    newCpu1.Index = deviceToMigrate.Index;
                                    newCpu1.VariableName = deviceToMigrate.VariableName;

                                    yield return newCpu1;
                                }

                                break;

                            case CommonIoMappingsDigitalOutputsBinding deviceToMigrate:
                                if (GetNewDigitalOutputsBinding(deviceIdentificationId) is CommonIoMappingsDigitalOutputsBinding newCpu2)
                                {
                                    newCpu2.SetDeviceBinding(metaObjectExplicitConnector);
                                    newCpu2.ChannelName = deviceToMigrate.ChannelName;
                                    newCpu2.DataType = deviceToMigrate.DataType;
                                    newCpu2.Description = deviceToMigrate.Description;
                                    newCpu2.Index = deviceToMigrate.Index;
                                    newCpu2.VariableName = deviceToMigrate.VariableName;

                                    yield return newCpu2;
                                }

                                break;

                            case CommonIoMappingsAnalogInputsBinding deviceToMigrate:
                                if (GetNewAnalogInputsBinding(deviceIdentificationId) is CommonIoMappingsAnalogInputsBinding newCpu3)
                                {
                                    newCpu3.SetDeviceBinding(metaObjectExplicitConnector);
                                    newCpu3.ChannelName = deviceToMigrate.ChannelName;
                                    newCpu3.DataType = deviceToMigrate.DataType;
                                    newCpu3.Description = deviceToMigrate.Description;
                                    newCpu3.Index = deviceToMigrate.Index;
                                    newCpu3.VariableName = deviceToMigrate.VariableName;

                                    yield return newCpu3;
                                }

                                break;

                            case CommonIoMappingsAnalogOutputsBinding deviceToMigrate:
                                if (GetNewAnalogOutputsBinding(deviceIdentificationId) is CommonIoMappingsAnalogOutputsBinding newCpu4)
                                {
                                    newCpu4.SetDeviceBinding(metaObjectExplicitConnector);
                                    newCpu4.ChannelName = deviceToMigrate.ChannelName;
                                    newCpu4.DataType = deviceToMigrate.DataType;
                                    newCpu4.Description = deviceToMigrate.Description;
                                    newCpu4.Index = deviceToMigrate.Index;
                                    newCpu4.VariableName = deviceToMigrate.VariableName;

                                    yield return newCpu4;
                                }

                                break;

                            case CommonIoMappingsRtdInputsBinding deviceToMigrate:
                                if (GetNewRtdInputsBinding(deviceIdentificationId) is CommonIoMappingsRtdInputsBinding newCpu5)
                                {
                                    newCpu5.SetDeviceBinding(metaObjectExplicitConnector);
                                    newCpu5.ChannelName = deviceToMigrate.ChannelName;
                                    newCpu5.DataType = deviceToMigrate.DataType;
                                    newCpu5.Description = deviceToMigrate.Description;
                                    newCpu5.Index = deviceToMigrate.Index;
                                    newCpu5.VariableName = deviceToMigrate.VariableName;

                                    yield return newCpu5;
                                }

                                break;
                        }
                    }
                }

                // Each factory maps the target CPU id to the binding class of that kind, or
                // returns null when that CPU has no such binding; the checks run in order and the
                // first match wins.
                CommonIoMappingsDigitalInputsBinding GetNewDigitalInputsBinding(string deviceId)
                {
                    if (deviceId == XP300.DeviceIdentificationId)
                    {
                        return new XP300IoMappingsDigitalInputsBinding();
                    }
                    else if (deviceId == XP315.DeviceIdentificationId)
                    {
                        return new XP315IoMappingsDigitalInputsBinding();
                    }
                    else if (deviceId == XP325.DeviceIdentificationId)
                    {
                        return new XP325IoMappingsDigitalInputsBinding();
                    }
                    else if (deviceId == XP340.DeviceIdentificationId)
                    {
                        return new XP340IoMappingsDigitalInputsBinding();
                    }
                    else if (IOsConnector.XP35xDeviceMatch.IsDevice(deviceId))
                    {
                        return new XP35xIoMappingsDigitalInputsBinding();
                    }

                    return null;
                }

                CommonIoMappingsDigitalOutputsBinding GetNewDigitalOutputsBinding(string deviceId)
                {
                    if (deviceId == XP300.DeviceIdentificationId)
                    {
                        return new XP300IoMappingsDigitalOutputsBinding();
                    }
                    else if (deviceId == XP315.DeviceIdentificationId)
                    {
                        return new XP315IoMappingsDigitalOutputsBinding();
                    }
                    else if (deviceId == XP325.DeviceIdentificationId)
                    {
                        return new XP325IoMappingsDigitalOutputsBinding();
                    }
                    else if (deviceId == XP340.DeviceIdentificationId)
                    {
                        return new XP340IoMappingsDigitalOutputsBinding();
                    }
                    else if (IOsConnector.XP35xDeviceMatch.IsDevice(deviceId))
                    {
                        return new XP35xIoMappingsDigitalOutputsBinding();
                    }

                    return null;
                }

                CommonIoMappingsAnalogInputsBinding GetNewAnalogInputsBinding(string deviceId)
                {
                    if (deviceId == XP315.DeviceIdentificationId)
                    {
                        return new XP315IoMappingsAnalogInputsBinding();
                    }
                    else if (deviceId == XP325.DeviceIdentificationId)
                    {
                        return new XP325IoMappingsAnalogInputsBinding();
                    }
                    else if (deviceId == XP340.DeviceIdentificationId)
                    {
                        return new XP340IoMappingsAnalogInputsBinding();
                    }
                    else if (IOsConnector.XP35xDeviceMatch.IsDevice(deviceId))
                    {
                        return new XP35xIoMappingsAnalogInputsBinding();
                    }

                    return null;
                }

                // Only two ids have analog output bindings, so for any other CPU the analog
                // outputs are not migrated.
                CommonIoMappingsAnalogOutputsBinding GetNewAnalogOutputsBinding(string deviceId)
                {
                    if (deviceId == XP325.DeviceIdentificationId)
                    {
                        return new XP325IoMappingsAnalogOutputsBinding();
                    }
                    else if (deviceId == XP340.DeviceIdentificationId)
                    {
                        return new XP340IoMappingsAnalogOutputsBinding();
                    }

                    return null;
                }

                CommonIoMappingsRtdInputsBinding GetNewRtdInputsBinding(string deviceId)
                {
                    if (deviceId == XP315.DeviceIdentificationId)
                    {
                        return new XP315IoMappingsRtdInputsBinding();
                    }
                    else if (deviceId == XP325.DeviceIdentificationId)
                    {
                        return new XP325IoMappingsRtdInputsBinding();
                    }
                    else if (deviceId == XP340.DeviceIdentificationId)
                    {
                        return new XP340IoMappingsRtdInputsBinding();
                    }
                    else if (IOsConnector.XP35xDeviceMatch.IsDevice(deviceId))
                    {
                        return new XP35xIoMappingsRtdInputsBinding();
                    }

                    return null;
                }
            }
        }
    }
}
