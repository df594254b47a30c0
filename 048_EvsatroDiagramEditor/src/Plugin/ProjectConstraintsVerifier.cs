/*
 * Checks project constraints and reports each violation as an error, warning or information
 * message in the compilation message category of the primary project. The constructor makes the
 * newest instance the static single instance and subscribes to editor and project events. It
 * defers the attach and registration steps until the component manager reports that every system
 * instance exists. The static Notify helpers build constraint messages and all of them pass
 * through InsertMessage. The comparison, rack, bus and Profibus checks read device parameters and
 * module data and call those helpers when a rule is broken. Message categories and OEM
 * customization are created on first use and cached in static fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using CodeBase.Commands.Build;
using CodeBase.CommonInterfaces;
using CodeBase.Customization.Oem;
using CodeBase.Guids;

using _3S.ElreVia;
using _3S.ElreVia.Blobs;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.ProjectArchive;
using _3S.ElreVia.Utilities;
using Evsatro.DiagramEditor.Plugin.Dialogs;

using Evsatro.DiagramEditor.Plugin.OEMCustomization.SymbolConfiguration;
using Evsatro.DiagramEditor.Plugin.ProjectConstraints;
using Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads;
using Evsatro.DiagramEditor.Plugin.Specials.Pou;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.CPUs;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Events;
using Evsatro.Devices.ModuleBindings;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings.CPUs.SOE;
using Evsatro.Devices.Products;
using Evsatro.Devices.Specials;
using Evsatro.Devices.Specials.Ethercat;
using Evsatro.Devices.Specials.Profibus;
using Evsatro.Devices.Verification;
using Evsatro.Utilities;
using Evsatro.Utilities.Verification;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{57b8c909-0cf8-4dc2-ae5b-3a6acb30b273}")]
    [SystemInterface("ProjectConstraintsVerifier")]
    public partial class ProjectConstraintsVerifier : IVerifier
    {
        /// <summary>
        /// Every constructor call overwrites this field, so the most recently built verifier is the
        /// one that the static members reach.
        /// </summary>
        private static ProjectConstraintsVerifier _singleInstance;

        /// <summary>
        /// Read from the OEM configurations once, when the instance is constructed, and fixed for
        /// the life of this verifier.
        /// </summary>
        private readonly int LiteVersionMaxIOPoints = CodeBase.Customization.Oem.Configurations.LimitOfIOPointsInLiteVersion;

        /// <summary>
        /// Static caches, shared by all instances and filled lazily by the two properties below.
        /// </summary>
        private static IMessageCategory _preCompilationMessages;
        private static IMessageCategory _compilationMessages;

        /// <summary>
        /// Constraint sets built in the constructor, each holding a back reference to this
        /// verifier.
        /// </summary>
        private readonly IProjectConstraints[] _projectConstraints;
        private readonly int[] _acceptedCategoriesRacksExtensions = { 41110, 41120, 41130, 41210, 41220, 41230, 48000 };

        private const int BasicVersionMaxIOPoints = 2048;
        private const int MaximumAreasRedundant = 1024;

        private static Evsatro.Utilities.OEMCustomization oemCustomization;
        private static bool _redundancyError;

        /// <summary>
        /// Backing field for the static IsSuspendStopException, which reaches it through the single
        /// instance.
        /// </summary>
        private bool _isSuspendStopException;

        private const string HotswapDisableValeu = "3";

        private const string VerificationSectionName = "Verifications";
        private const string DiagIecVarFildName = "Diagnósticos";

        private CodeBase.CommonInterfaces.IEventManager _eventManager;

        public ProjectConstraintsVerifier()
        {
            // Registering before any subscription means the static members work as soon as
            // construction finishes.
            _singleInstance = this;
            // The attach steps and the binding registration wait for this event.
            // AddTypesToDataLocationUpdate, for example, fetches a system instance that may not
            // exist while components are still being constructed.
            ComponentManager.Singleton.AllSystemInstancesCreated += (sender, e) =>
                {
                    AttachToEventManager();
                    AttachToObjectMgr();
                    AttachToDeviceManager();
                    AddTypesToDataLocationUpdate();
                };

            // These are static events, so this verifier stays referenced by them and keeps
            // receiving notifications after construction.
            Commands.CustomizedNewCommand.ProjectCreated += OnProjectCreated;
            DiagramEditorWrapper.VisibilityChanged += OnSwitchingBetweenTargets;
            DiagramEditorWrapper.NonCoDeSysDeviceEvents += OnNonCoDeSysDeviceEvents;
            // One constraint set is registered; adding more means adding entries here, each given
            // this verifier.
            _projectConstraints = new IProjectConstraints[]
            {
                new SymbolConfigObjectConstraints(this),
            };
        }

        public static ProjectConstraintsVerifier SingleInstance
        {
            get { return _singleInstance; }
            set { _singleInstance = value; }
        }

        public static bool IsSuspendStopException
        {
            // Both accessors go through _singleInstance, so a verifier must have been constructed
            // before this property is used.
            get { return _singleInstance._isSuspendStopException; }
            set { _singleInstance._isSuspendStopException = value; }
        }

        internal static IMessageCategory PreCompilationMessages
        {
            get
            {
                // Created through the component manager from its category GUID on first access,
                // then reused for every later call.
                if (_preCompilationMessages == null)
                {
                    _preCompilationMessages = ComponentManager.Singleton.CreateInstance<IMessageCategory>(
                        ComponentGuids.PreCompileMessageCategoryGuid);
                }

                return _preCompilationMessages;
            }
        }

        internal static IMessageCategory CompilationMessages
        {
            get
            {
                // Same lazy pattern as PreCompilationMessages. InsertMessage stores into this
                // category only, so every Notify call ends up here.
                if (_compilationMessages == null)
                {
                    _compilationMessages = ComponentManager.Singleton.CreateInstance<IMessageCategory>(
                        ComponentGuids.CompileMessageCategoryGuid);
                }

                return _compilationMessages;
            }
        }

        private static Evsatro.Utilities.OEMCustomization OEMCustomization
        {
            get
            {
                // Loaded once from the default path and then cached in a static field for the rest
                // of the process.
                if (oemCustomization == null)
                {
                    oemCustomization = Evsatro.Utilities.OEMCustomization.LoadFromDefaultPath();
                }

                return oemCustomization;
            }
        }

        private static InstanceFactory _instanceFactory
        {
            // Not cached: every access asks the component manager for its current instance
            // factory.
            get { return ComponentManager.Singleton.InstanceFactory; }
        }


        /// <summary>
        /// Ignora as verificações de TAG e descrição
        /// </summary>
        public bool IgnoreTagAndDescriptions
        {
            // Reads the primary project each time. With no project open the result is false, and
            // with a project it depends on whether its handle reports a Modbus TCP head CPU.
            get
            {
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;

                return project != null && project.Handle.HasModbusTcpHeadCpu();
            }

        }

        /// <summary>
        /// Lazy iterator. A null configuration means every available configuration of the project
        /// is scanned, otherwise only the one given. A device is yielded when its runtime type
        /// implements or derives from interfaceType, and the configurations are fetched only when
        /// enumeration starts.
        /// </summary>
        private static IEnumerable GetVerifiableDevices(int projectHandle, Type interfaceType, Configuration configuration)
        {
            IEnumerable<Configuration> cfgs = configuration == null
                ? Configuration.GetAvailableConfigurations(projectHandle)
                : new[] { configuration };
            foreach (var config in cfgs)
            {
                foreach (var device in config)
                {
                    if (interfaceType.IsAssignableFrom(device.GetType()))
                    {
                        yield return device;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a size from the target of the first device with category 43000 in the first
        /// available configuration: 'M' gives memory size, 'Q' output size and 'I' input size. Any
        /// other character matches no case, so the loop runs to the end and 0 is returned. 0 is
        /// also the result when no configurations exist.
        /// </summary>
        public static int GetMemorySize(char memoryType)
        {
          
            foreach (Configuration cfg in Configuration.GetAvailableConfigurations(SystemInstances.Engine.Projects.PrimaryProject.Handle))
            {
                cfg.GetDevicesByCategory(43000);
                switch (memoryType)
                {
                    case 'M':
                        return cfg.GetDevicesByCategory(43000)[0].Configuration.Target.MemorySize;
                    case 'Q':
                        return cfg.GetDevicesByCategory(43000)[0].Configuration.Target.OutputSize;
                    case 'I':
                        return cfg.GetDevicesByCategory(43000)[0].Configuration.Target.InputSize;
                }
            }

            return 0;
        }

        /// <summary>
        /// Formats with the invariant culture and passes -1 as the position, meaning no position.
        /// For example, format "{0} slots" with 4 gives "4 slots".
        /// </summary>
        public static IMessage NotifyError(Guid objectId, string format, params object[] arg0)
        {
            return NotifyError(objectId, -1, string.Format(CultureInfo.InvariantCulture, format, arg0));
        }

        public static IMessage NotifyError(Guid objectId, long position, string format, params object[] arg0)
        {
            return NotifyError(objectId, position, string.Format(CultureInfo.InvariantCulture, format, arg0));
        }

        /// <summary>
        /// The static error overloads all end here. The message is bound to the primary project's
        /// handle, stored, and returned so the caller can attach data through SetMessageData.
        /// </summary>
        public static IMessage NotifyError(Guid objectId, long position, string message)
        {
            ConstraintErrorMessage msg = new ConstraintErrorMessage(SystemInstances.Engine.Projects.PrimaryProject.Handle, objectId, message, position);
            InsertMessage(msg);
            return msg;
        }

        public static IMessage NotifyWarning(Guid objectId, string format, params object[] arg0)
        {
            return NotifyWarning(objectId, -1, string.Format(CultureInfo.InvariantCulture, format, arg0));
        }

        public static IMessage NotifyWarning(Guid objectId, long position, string format, params object[] arg0)
        {
            return NotifyWarning(objectId, position, string.Format(CultureInfo.InvariantCulture, format, arg0));
        }

        /// <summary>
        /// The static warning overloads all end here, mirroring the error path.
        /// </summary>
        public static IMessage NotifyWarning(Guid objectId, long position, string message)
        {
            ConstraintWarningMessage msg = new ConstraintWarningMessage(SystemInstances.Engine.Projects.PrimaryProject.Handle, objectId, message, position);
            InsertMessage(msg);
            return msg;
        }

        public IMessage NotifyError(Guid objectId, string message)
        {
            // The message is passed on unformatted, so braces in the text are kept literally
            // rather than read as format items.
            return NotifyError(objectId, -1, message);
        }

        public IMessage NotifyWarning(Guid objectId, string message)
        {
            // Unlike the static warning overloads, this builds the warning without a position
            // argument.
            ConstraintWarningMessage msg = new ConstraintWarningMessage(SystemInstances.Engine.Projects.PrimaryProject.Handle, objectId, message);
            InsertMessage(msg);
            return msg;
        }

        public IMessage NotifyInformation(Guid objectId, string message)
        {
            ConstraintInformationMessage msg = new ConstraintInformationMessage(SystemInstances.Engine.Projects.PrimaryProject.Handle, objectId, message);
            InsertMessage(msg);
            return msg;
        }

        private static void InsertMessage(IMessage message)
        {
            // Every Notify method stores into the compilation category, never into the
            // pre-compilation one.
            SystemInstances.MessageStorage.AddMessage(CompilationMessages, message);
        }


        /// <summary>
        /// Finds the remote parameter named by the custom item on the device's connectors, reads
        /// both values as integers and reports an error when VerifyRelations returns true for the
        /// item's local command. Nothing is reported if no connector carries the remote parameter.
        /// </summary>
        public static void CompareRelativeValues(IDeviceObject device, IParameter local, ICustomItem item)
        {
            IParameter remote = null;
            // The loop stops at the first connector that carries the parameter, so a later
            // connector with the same id is never consulted.
            foreach (IConnector conn in device.Connectors)
            {
                remote = ParameterHelper.GetConnectorParameter(item.RemoteParameterId(), conn);
                if (remote != null)
                {
                    break;
                }
            }

            if (remote != null)
            {
                int localParam = 0;
                int remoteParam = 0;
                string verificationTitle = string.Empty;
                string localParameterName = string.Empty;
                string remoteParameterName = string.Empty;

                // Values are read first from Value and then from a "Value" sub-element. For
                // example, an empty Value with sub-element "5" yields 5. If both fail, or there is
                // no sub-element, the integer stays 0, because a failed TryParse writes 0.
                if (!Int32.TryParse(local.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out localParam))
                {
                    if (local.SubElements.Contains("Value"))
                    {
                        Int32.TryParse(local.SubElements["Value"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out localParam);
                    }
                }

                if (!Int32.TryParse(remote.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out remoteParam))
                {
                    if (remote.SubElements.Contains("Value"))
                    {
                        Int32.TryParse(remote.SubElements["Value"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out remoteParam);
                    }
                }

                // Upper-casing with the invariant culture lets a command such as "lt" match "LT"
                // regardless of the user's locale.
                if (VerifyRelations(item.CustomItemLocalCommand().ToUpper(CultureInfo.InvariantCulture), localParam, remoteParam, out verificationTitle))
                {
                    // Display names are "Section - Name" when the parameter has a section and just
                    // the visible name when it does not.
                    if (local.Section != null)
                    {
                        localParameterName = local.Section.Name + " - " + local.VisibleName;
                    }
                    else
                    {
                        localParameterName = local.VisibleName;
                    }

                    if (remote.Section != null)
                    {
                        remoteParameterName = remote.Section.Name + " - " + remote.VisibleName;
                    }
                    else
                    {
                        remoteParameterName = remote.VisibleName;
                    }
                    NotifyError(
                        device.MetaObject.ObjectGuid,
                        Resources.Strings.ProjectConstraintsVerifier_RelativeDependency,
                        localParameterName,
                        device.MetaObject.Name,
                        verificationTitle,
                        remoteParameterName);
                }
            }
        }

        /// <summary>
        /// A two-stage check. The local value is first compared against the item's local constant
        /// using the local command. Only if that comparison holds is the remote value checked
        /// against the remote constant, through VerifyRelations with the remote command. An error
        /// is raised when that call returns true.
        /// </summary>
        public static void CompareConstantValues(IDeviceObject device, IParameter local, ICustomItem item)
        {
            IParameter remote = null;
            foreach (IConnector conn in device.Connectors)
            {
                remote = ParameterHelper.GetConnectorParameter(item.RemoteParameterId(), conn);
                if (remote != null)
                {
                    break;
                }
            }

            // As in CompareRelativeValues, a missing remote parameter means no check and no
            // message.
            if (remote != null)
            {
                bool condComplied = false;
                int localParam = 0;
                int remoteParam = 0;
                string localCondition = string.Empty;
                string remoteCondition = string.Empty;
                string localVerification = string.Empty;
                string remoteVerification = string.Empty;

                if (!Int32.TryParse(local.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out localParam))
                {
                    if (local.SubElements.Contains("Value"))
                    {
                        Int32.TryParse(local.SubElements["Value"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out localParam);
                    }
                }

                if (!Int32.TryParse(remote.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out remoteParam))
                {
                    if (remote.SubElements.Contains("Value"))
                    {
                        Int32.TryParse(remote.SubElements["Value"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out remoteParam);
                    }
                }

                // Example: command "GT" with local constant 100. A local value of 150 runs the
                // remote check, while 80 skips it. An unrecognised command matches no case, so
                // condComplied stays false and nothing is reported.
                switch (item.CustomItemLocalCommand().ToUpper(CultureInfo.InvariantCulture))
                {
                    case "EQUAL":
                        localCondition = Resources.Strings.EqualThan;
                        if (localParam == item.CustomItemLocalValue())
                        {
                            condComplied = VerifyRelations(item.CustomItemRemoteCommand().ToUpper(CultureInfo.InvariantCulture),
                                remoteParam, item.CustomItemRemoteValue(), out remoteCondition);
                        }
                        break;
                    case "NE":
                        localCondition = Resources.Strings.NotEqualThan;
                        if (localParam != item.CustomItemLocalValue())
                        {
                            condComplied = VerifyRelations(item.CustomItemRemoteCommand().ToUpper(CultureInfo.InvariantCulture),
                                remoteParam, item.CustomItemRemoteValue(), out remoteCondition);
                        }
                        break;
                    case "LT":
                        localCondition = Resources.Strings.LowerThan;
                        if (localParam < item.CustomItemLocalValue())
                        {
                            condComplied = VerifyRelations(item.CustomItemRemoteCommand().ToUpper(CultureInfo.InvariantCulture),
                                remoteParam, item.CustomItemRemoteValue(), out remoteCondition);
                        }
                        break;
                    case "LE":
                        localCondition = Resources.Strings.LowerOrEqualThan;
                        if (localParam <= item.CustomItemLocalValue())
                        {
                            condComplied = VerifyRelations(item.CustomItemRemoteCommand().ToUpper(CultureInfo.InvariantCulture),
                                remoteParam, item.CustomItemRemoteValue(), out remoteCondition);
                        }
                        break;
                    case "GT":
                        localCondition = Resources.Strings.GreaterThan;
                        if (localParam > item.CustomItemLocalValue())
                        {
                            condComplied = VerifyRelations(item.CustomItemRemoteCommand().ToUpper(CultureInfo.InvariantCulture),
                                remoteParam, item.CustomItemRemoteValue(), out remoteCondition);
                        }
                        break;
                    case "GE":
                        localCondition = Resources.Strings.GreaterOrEqualThan;
                        if (localParam >= item.CustomItemLocalValue())
                        {
                            condComplied = VerifyRelations(item.CustomItemRemoteCommand().ToUpper(CultureInfo.InvariantCulture),
                                remoteParam, item.CustomItemRemoteValue(), out remoteCondition);
                        }
                        break;
                }

                // localCondition and remoteCondition carry the readable names of the two
                // comparisons, so the error text states both conditions alongside both constants.
                if (condComplied)
                {
                    if (local.Section != null)
                    {
                        localVerification = local.Section.Name + " - " + local.VisibleName;
                    }
                    else
                    {
                        localVerification = local.VisibleName;
                    }

                    if (remote.Section != null)
                    {
                        remoteVerification = remote.Section.Name + " - " + remote.VisibleName;
                    }
                    else
                    {
                        remoteVerification = remote.VisibleName;
                    }

                    NotifyError(
                        device.MetaObject.ObjectGuid,
                        Resources.Strings.ProjectConstraintsVerifier_ConstantDependency,
                        localVerification,
                        device.MetaObject.Name,
                        localCondition,
                        item.CustomItemLocalValue(),
                        remoteVerification,
                        remoteCondition,
                        item.CustomItemRemoteValue());
                }
            }
        }

        /// <summary>
        /// Registers the EtherCAT and SOE binding types with the data-location update service. It
        /// is called from the all-instances-created handler because it fetches that service as a
        /// system instance.
        /// </summary>
        static void AddTypesToDataLocationUpdate()
        {
            Protocols.DataLocation.IDataLocationUpdate datasource = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<Protocols.DataLocation.IDataLocationUpdate>();

            datasource.AddDeviceBindingType(typeof(Bindings.EtherCATMaster.DeviceEditorEthercatBinding));

            datasource.AddDeviceBindingType(typeof(Bindings.EtherCATMaster.DeviceEthercatSlaveBinding));

            datasource.AddDeviceBindingType(typeof(SoeVariableVeltebexForNX3030));
            datasource.AddDeviceBindingType(typeof(SoeVariableVeltebexForNX3020));
            datasource.AddDeviceBindingType(typeof(SoeVariableWelderaForNX3020));
            datasource.AddDeviceBindingType(typeof(SoeVariableWelderaForNX3030));
        }

        /// <summary>
        /// Splits both strings on commas and compares the first three parts with ordinal string
        /// equality, ignoring the rest. For example, "a,b,c,d" and "a,b,c,e" match, while "a,b,x,d"
        /// does not. Each string needs at least three comma-separated parts for the indexing to
        /// succeed.
        /// </summary>
        private static bool HasSameSubnet(string subnet, string subnetRedundancy)
        {
            string[] parts = subnet.Split(',');
            string[] partsRedundancy = subnetRedundancy.Split(',');

            if (parts[0].Equals(partsRedundancy[0]) &&
                parts[1].Equals(partsRedundancy[1]) &&
                parts[2].Equals(partsRedundancy[2]))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true as soon as any rack in the CPU's configuration holds more than one module
        /// implementing IBusExpansion. For example, racks holding 1 and 2 such modules give true at
        /// the second rack.
        /// </summary>
        public static bool CheckingRedundancyBus()
        {
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(SystemInstances.Engine.Projects.PrimaryProject.Handle);

            // No CPU device in the primary project means there are no racks to inspect, so the
            // answer is false.
            if (cpuDevice == null) return false;

            // The device-data lookup can also come back empty, in which case the result is false
            // as well.
            DeviceDataBase cpu = Evsatro.Devices.DeviceData.Configuration.FindDevice(cpuDevice.MetaObject);

            if (cpu != null)
            {
                foreach (RackDataBase racks in cpu.Configuration.GetDevicesByType(typeof(RackDataBase)))
                {
                    int lenghtBus = racks.GetModuleCount(typeof(IBusExpansion));

                    if (lenghtBus > 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void ResetLibraryLayout()
        {
        }

        public void BlockLibraryBands(int[] categories, bool block)
        {
        }

        public void BlockLibraryDevices(string[] deviceIdList, bool block)
        {
        }

        /// <summary>
        /// Lazy iterator over the results of parameter verifiers for the device's MasterTool
        /// connector. It yields nothing when the device is null, the connector is missing, or the
        /// connector has no top-level section named "Verifications".
        /// </summary>
        public IEnumerable<ParameterVerificationResult> VerifyConnectorParameters(IDeviceObject9 deviceObject)
        {
            if (deviceObject == null)
            {
                yield break;
            }

            IConnector mtSlaveTreeConnector = deviceObject.GetMasterToolConnector();
            if (mtSlaveTreeConnector == null)
            {
                yield break;
            }

            IParameterSection2 verificationSection = (mtSlaveTreeConnector.HostParameterSet as IParameterSet2).GetTopLevelSections().FindSection(VerificationSectionName);
            if (verificationSection == null)
            {
                yield break;
            }

            // Parameters are matched by section name rather than by section object, so any section
            // carrying that name counts. The whole set is gathered before the first verifier runs.
            List<IParameter> parameters = new List<IParameter>();
            foreach (IParameter parameter in mtSlaveTreeConnector.HostParameterSet)
            {
                if (parameter.Section != null && parameter.Section.Name.Equals(verificationSection.Name))
                {
                    parameters.Add(parameter);
                }
            }

            // Each parameter produces at most one result. Parameters whose type names no class, or
            // whose class does not implement IParameterVerifier, are skipped without a message.
            foreach (var param in parameters)
            {
                // The verifier class is resolved by name from the parameter's type inside the
                // Evsatro.Devices assembly. Passing false makes an unknown name yield null
                // instead of throwing.
                Type verifierType = Type.GetType(string.Format(
                        CultureInfo.InvariantCulture,
                        "Evsatro.Devices.Verification.{0}, Evsatro.Devices",
                        param.GetParameterType()),
                        false);
                if (verifierType == null)
                {
                    continue;
                }

                // Activator.CreateInstance needs a public parameterless constructor on the
                // resolved class.
                IParameterVerifier instance = Activator.CreateInstance(verifierType) as IParameterVerifier;
                if (instance != null)
                {
                    yield return instance.Verify(deviceObject.Connectors, param);
                }
            }
        }

        /// <summary>
        /// Only constraint messages take data. The object is put into the device message store, and
        /// the returned position and length are written onto the message so the data can be found
        /// again later. Other message types are left untouched.
        /// </summary>
        public void SetMessageData(IMessage message, object data)
        {
            ConstraintMessageBase constraintMessage = message as ConstraintMessageBase;
            if (constraintMessage != null)
            {
                long pos;
                short len;

                Evsatro.Devices.MessageStore.StoreMessageObject(data, out pos, out len);
                constraintMessage.Position = pos;
                constraintMessage.Length = len;
            }
        }

        /// <summary>
        /// For each slave under every category-32 master device, checks the rack's consumption
        /// balance and slot usage and reports an error for each overflow. Sub-objects that do not
        /// resolve to a device are skipped.
        /// </summary>
        private static void VerifyProfibusSlaveConsumptionAndRackSlotsOverflow()
        {
            foreach (IDeviceObject masterProfibusDevice in CoDeSysDeviceHelper.GetDevicesByCategory(_3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject.Handle, 32))
            {
                foreach (Guid slaveProfibusGuid in masterProfibusDevice.MetaObject.SubObjectGuids)
                {
                    IDeviceObject slaveProfibusDevice = CoDeSysDeviceHelper.GetDevice(masterProfibusDevice.MetaObject.ProjectHandle, slaveProfibusGuid);
                    if (slaveProfibusDevice != null)
                    {
                        int consumption = 0;
                        int consumptionToCompare = 0;
                        int nodeNumber = 0;
                        int slotsSum = 0;

                        // The node number is taken from parameter 327681 on the slave's
                        // connectors. The last connector that carries it wins, and the number is
                        // used only to label the messages.
                        foreach (IConnector conn in slaveProfibusDevice.Connectors)
                        {
                            IParameter profibusLocalConfiguration = ParameterHelper.GetConnectorParameter(327681L, conn);
                            if (profibusLocalConfiguration != null)
                            {
                                // Unlike the comparison methods, this parse uses the current
                                // culture. Non-numeric text gives node 0.
                                nodeNumber = int.TryParse(profibusLocalConfiguration.Value, out nodeNumber) ? nodeNumber : 0;
                            }
                        }

                        Rack rack = slaveProfibusDevice.ProfibusSlaveRackConfiguration();
                        if (rack != null)
                        {
                            // Trace: rack consumption 10, a module named like the slave's order
                            // number with 30, and another module with 15. This gives consumption
                            // 30 and consumptionToCompare -10-15 = -25. Since 30 < -25 is false,
                            // no error is raised.
                            consumptionToCompare -= rack.Consumption;
                            // Slots start at the rack's slot count and each module's SlotSize is
                            // subtracted. For example, 8 slots with modules of size 2, 2, 3 and 2
                            // leave -1.
                            slotsSum += rack.Slots;
                            foreach (Module module in rack.Modules)
                            {
                                // Modules named like the slave's order number, or "PO8085", add to
                                // consumption. Every other module is subtracted from
                                // consumptionToCompare.
                                if (module.Name == slaveProfibusDevice.DeviceInfo.OrderNumber || module.Name == "PO8085")
                                {
                                    consumption += module.Consumption;
                                }
                                else
                                {
                                    consumptionToCompare -= module.Consumption;
                                }

                                slotsSum -= module.SlotSize;
                            }

                            if (consumption < consumptionToCompare)
                            {
                                // Reported against Guid.Empty, so this error is not bound to a
                                // project object. The master name and node number in the text
                                // identify the slave.
                                NotifyError(
                                    Guid.Empty,
                                    Resources.Strings.RackDataBase_ConsumptionOverflow,
                                    string.Format(CultureInfo.InvariantCulture, "{0} : Slave {1}", masterProfibusDevice.MetaObject.Name, nodeNumber),
                                    consumptionToCompare,
                                    consumption);
                            }

                            // A negative remainder means the modules need more slots than the rack
                            // has. Devices for which IsProfibusPonto returns true are exempt from
                            // this check.
                            if ((!ProfibusHelper.IsProfibusPonto(slaveProfibusDevice.DeviceIdentification.Id)) && (slotsSum < 0))
                            {
                                NotifyError(
                                    slaveProfibusGuid,
                                    Resources.Strings.RackDataBase_SlotsOverflow,
                                    string.Format(CultureInfo.InvariantCulture, "{0} : Slave {1}", masterProfibusDevice.MetaObject.Name, nodeNumber),
                                    rack.Name);
                            }
                        }
                    }
                }
            }
        }
    }
}
