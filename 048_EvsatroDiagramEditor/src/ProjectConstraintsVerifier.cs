/*
 * Checks a project's device configuration against constraints and reports each violation as an
 * error, warning or information message in the compilation message category of the primary
 * project. The static Notify helpers build constraint messages against the primary project's
 * handle and pass them to InsertMessage, which adds them to message storage. The comparison and
 * rack checks read device parameters and rack modules, compute values, counts or consumption, and
 * report through those helpers. The constructor subscribes to project-creation and editor events,
 * and OnAllSystemInstancesAvailable does the rest of the wiring once every system instance exists.
 * Many members read AP.Deps.Engine.Projects.PrimaryProject, so they need a primary project to be
 * open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.NavigatorControl;
using ChannelAddressAllocator;
using CodeBase.Guids;
using CodeBase.Utils;
using DeviceBinding;
using Protocols.DataLocation;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ModuleBindings.CPUs.SOE;
using Evsatro.Devices.Products;
using Evsatro.Devices.Verification;
using Evsatro.DiagramEditor.Commands;
using Evsatro.DiagramEditor.Specials.ModbusTcpHeads;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Resources;
using Evsatro.Utilities.Verification;
using IVerifier = Evsatro.DiagramEditor.Verifications.IVerifier;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{57b8c909-0cf8-4dc2-ae5b-3a6acb30b273}")]
    [SystemInterface("ProjectConstraintsVerifier")]
    public partial class ProjectConstraintsVerifier : IVerifier, ISystemInstanceRequiresInitialization
    {
        #region constantes

        /// <summary>
        /// Name of the top-level parameter section that VerifyConnectorParameters looks for on the
        /// master tool connector; parameters outside it are never checked there.
        /// </summary>
        const string VerificationSectionName = "Verifications";
        const string DiagIecVarFildName = "Diagnósticos";
        const string CurrentConsumptionSubKey = "{0E14A2F2-709D-4774-9E7E-E93A2327542A}";

        private readonly int[] _acceptedCategoriesRacksExtensions =
        {
            41110, 41120,
            41130,
            41210, 41220,
            41230, 48000
        };

        #endregion

        #region Members

        /// <summary>
        /// Static, so one message category is shared by every instance and created only once, on
        /// first read of CompilationMessages.
        /// </summary>
        private static IMessageCategory _compilationMessages;

        private IProjectVerifier[] projectVerifiers;

        /// <summary>
        /// Atributo de controle de verificação indevida de redundancia
        /// </summary>
        private static bool _redundancyError;

        #endregion //Members

        #region Properties

        public ILegacyVerifyContext Context { get; private set; }

        /// <summary>
        /// Every message passed to InsertMessage is stored under this category, so constraint
        /// messages are listed with the compiler's own messages.
        /// </summary>
        internal static IMessageCategory CompilationMessages
        {
            get
            {
                // The category is created through ComponentManager on first access and then reused
                // on later reads.
                if (_compilationMessages == null)
                {
                    _compilationMessages = ComponentManager.Singleton.CreateInstance<IMessageCategory>(ComponentGuids.CompileMessageCategoryGuid);
                }

                return _compilationMessages;
            }
        }

        private static InstanceFactory InstanceFactory
        {
            get { return ComponentManager.Singleton.InstanceFactory; }
        }

        /// <summary>
        /// False when no primary project is open; otherwise true only when the helper finds a
        /// Modbus TCP head target working as a fieldbus head in that project.
        /// </summary>
        public bool IgnoreTagAndDescriptions
        {
            get
            {
                var project = AP.Deps.Engine.Projects.PrimaryProject;
                return project != null && Specials.ModbusTcpHeads.Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(project);
            }
        }
        #endregion

        /// <summary>
        /// The three events are static, so each instance subscribes its own handlers and stays
        /// referenced by those events for as long as they hold the handlers.
        /// </summary>
        public ProjectConstraintsVerifier()
        {
            CustomizedNewCommand.ProjectCreated += new ProjectCreatedEventHandler(OnProjectCreated);
            DiagramEditorWrapper.VisibilityChanged += new System.EventHandler(OnSwitchingBetweenTargets);
            DiagramEditorWrapper.NonCoDeSysDeviceEvents += OnNonCoDeSysDeviceEvents;
        }

        /// <summary>
        /// ComponentModel Interface ISystemInstanceRequiresInitialization implementation
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            // Runs once all system instances are available; AddTypesToDataLocationUpdate fetches
            // IDataLocationUpdate with GetSystemInstance, so that step depends on this point in
            // start-up.
            AttachToEventManager();
            AttachToObjectMgr();
            AttachToDeviceManager();
            AttachListenDeviceBinding();
            AddTypesToDataLocationUpdate();


        }

        /// <summary>
        /// Recupera o comprimento da variavel Memory
        /// </summary>
        /// <param name="memoryType">Tipo de memória  M , I ou Q</param>
        /// <returns>retorna o tamanho da memória </returns>
        public static int GetMemorySize(char memoryType)
        {
            // Returns a size read from the first device of category 43000 in the first
            // configuration of the primary project: MemorySize for 'M', OutputSize for 'Q',
            // InputSize for 'I'. Any other character matches no case, so the loop moves on and the
            // method ends by returning 0, which is also the result when no configuration exists.
            // If the matching configuration has no device in that category, indexing [0] throws.
            foreach (var deviceDataBase in Configuration.GetAvailableConfigurations(AP.Deps.Engine.Projects.PrimaryProject.Handle))
            {
                deviceDataBase.GetDevicesByCategory(43000);
                switch (memoryType)
                {
                    case 'M':
                        return deviceDataBase.GetDevicesByCategory(43000)[0].Configuration.Target.MemorySize;
                        
                    case 'Q':
                        return deviceDataBase.GetDevicesByCategory(43000)[0].Configuration.Target.OutputSize;

                    case 'I':
                        return deviceDataBase.GetDevicesByCategory(43000)[0].Configuration.Target.InputSize;
                        
                }
            }

            return 0;
        }

        #region helpers

        /// <summary>
        /// Formats the message with the invariant culture, so numbers in the arguments keep the
        /// same text whatever the user's locale, and passes -1 as the position.
        /// </summary>
        public static IMessage NotifyError(Guid objectId, string format, params object[] arg0)
        {
            return NotifyError(objectId, -1, string.Format(System.Globalization.CultureInfo.InvariantCulture,format,arg0));
        }

        /// <summary>
        /// Notifica na janela de sáida do compilador um erro de verificacao 
        /// de projeto .
        /// </summary>
        /// <param name="objectId">O ID do objeto do erro.</param>
        /// <param name="position">Posição do erro.</param>
        /// <param name="message">A mensagem de error.</param>
        /// <returns>A mensagem emitido.</returns>
        public static IMessage NotifyError(Guid objectId, long position, string message)
        {
            // Needs an open primary project, since the message is tied to its handle; the message
            // is stored first and then returned, so the caller can keep it after it has been
            // reported.
            IMessage error = new ConstraintErrorMessage(AP.Deps.Engine.Projects.PrimaryProject.Handle, objectId, message, position);

            InsertMessage(error);

            return error;
        }


        public static IMessage NotifyWarning(Guid objectId, string format, params object[] arg0)
        {
            // Same formatting as the error overload: invariant culture and a position of -1.
            return NotifyWarning(objectId, -1, string.Format(System.Globalization.CultureInfo.InvariantCulture, format, arg0));
        }

        /// <summary>
        /// Notifica na janela de sáida do compilador um aviso de verificacao 
        /// de projeto .
        /// </summary>
        /// <param name="objectId">O ID do objeto do aviso.</param>
        /// <param name="position">Posição do aviso.</param>
        /// <param name="message">A mensagem de aviso.</param>
        /// <returns>A mensagem emitido.</returns>
        public static IMessage NotifyWarning(Guid objectId, long position, string message)
        {
            // Built like the error message, but as a ConstraintWarningMessage; it also needs an
            // open primary project.
            IMessage warning = new ConstraintWarningMessage(AP.Deps.Engine.Projects.PrimaryProject.Handle, objectId, message, position);

            InsertMessage(warning);

            return warning;
        }
        /**
        % Comparação com valores relativos:
        % image#type:
        %   @r<parameter_id1>:<command>:@r<parameter_id2>;
        % Ex:
        % {[@ref!104]:=:[@CurrentConsumption]}

        %
        % Comparação com valores constantes:
        % image#type:
        %   @v<parameter_id1>:<command>:<value>:<parameter_id2>:<command>:<value>;
        % **/
        public static void CompareRelativeValues(IDeviceObject device, IParameter local, ICustomItem item)
        {

            // Looks for the remote parameter named by the item on each connector in turn; the
            // first connector that has it wins. If no connector has it, the method reports
            // nothing.
            IParameter remote = null;
            foreach (var iConnector in device.Connectors)
            {
                remote = ParameterHelper.GetConnectorParameter(CustomTagUtil.RemoteParameterId(item), iConnector);
                if (remote != null) break;
            }
            if (remote != null)
            {
                Int32 localValue = 0;
                Int32 remoteValue = 0;
                string serrorMessage = string.Empty;
                string localDeviceName = string.Empty;
                string remoteDeviceName = string.Empty;

                // When Value is not a plain integer, the "Value" sub-element is tried instead. If
                // both fail, TryParse leaves 0 in the out variable, so text such as "abc" is
                // compared as 0.
                if (!Int32.TryParse(local.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out localValue))
                    if (local.SubElements.Contains("Value"))
                        Int32.TryParse(local.SubElements["Value"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out localValue);

                // Same two-step parse for the remote parameter, again giving 0 when neither form
                // parses.
                if (!Int32.TryParse(remote.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out remoteValue))
                    if (remote.SubElements.Contains("Value"))
                        Int32.TryParse(remote.SubElements["Value"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out remoteValue);


                // The local command from the item is upper-cased with the invariant culture, so
                // "lt" and "LT" act the same. An error is reported only when VerifyRelations
                // returns true for the local and remote values, and its out message is put into
                // the text.
                if (VerifyRelations(CustomTagUtil.CustomItemLocalCommand(item).ToUpper(CultureInfo.InvariantCulture), localValue, remoteValue, out serrorMessage))
                {
                    // Parameter names are shown as "Section - VisibleName" when the parameter
                    // belongs to a section, and as the bare visible name otherwise.
                    if (local.Section != null)
                        localDeviceName = local.Section.Name + " - " + local.VisibleName;
                    else
                        localDeviceName = local.VisibleName;

                    if (remote.Section != null)
                        remoteDeviceName = remote.Section.Name + " - " + remote.VisibleName;
                    else
                        remoteDeviceName = remote.VisibleName;

                    // The error is tied to the device's object, and the arguments fill the
                    // resource format in this order: local name, device name, relation text,
                    // remote name.
                    NotifyError(device.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_RelativeDependency, localDeviceName, device.MetaObject.Name, serrorMessage, remoteDeviceName);
                }
            }
        }

        /// <summary>
        /// Works in two stages: the local value is tested against the item's local constant with
        /// the local command, and only when that holds is the remote value tested against the
        /// remote constant with the remote command. For example, with "GT" and a local constant of
        /// 5, a local value of 7 passes to the remote test, while 3 ends the check with no message.
        /// </summary>
        public static void CompareConstantValues(IDeviceObject device, IParameter local, ICustomItem item)
        {
            // As in CompareRelativeValues, the first connector that holds the remote parameter is
            // used, and nothing is reported when none has it.
            IParameter remote = null;
            foreach (var iConnector in device.Connectors)
            {
                remote = ParameterHelper.GetConnectorParameter(CustomTagUtil.RemoteParameterId(item), iConnector);
                if (remote != null) break;
            }
            if (remote != null)
            {
                bool error = false;
                int localValue = 0;
                int remoteValue = 0;
                string relation = string.Empty;
                string serrorMessage = string.Empty;
                string localDeviceName = string.Empty;
                string remoteDeviceName = string.Empty;

                // Both values use the same fallback: the integer text of Value, then the "Value"
                // sub-element, then 0.
                if (!Int32.TryParse(local.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out localValue))
                    if (local.SubElements.Contains("Value"))
                        Int32.TryParse(local.SubElements["Value"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out localValue);

                if (!Int32.TryParse(remote.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out remoteValue))
                    if (remote.SubElements.Contains("Value"))
                        Int32.TryParse(remote.SubElements["Value"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out remoteValue);



                // A command that is not one of EQUAL, NE, LT, LE, GT or GE matches no case, so
                // error stays false and nothing is reported; relation keeps the localized wording
                // of the local test for the message.
                switch (CustomTagUtil.CustomItemLocalCommand(item).ToUpper(CultureInfo.InvariantCulture))
                {
                    case "EQUAL":
                        relation = Strings.EqualThan;
                        if (localValue == CustomTagUtil.CustomItemLocalValue(item))
                            error = VerifyRelations(CustomTagUtil.CustomItemRemoteCommand(item).ToUpper(CultureInfo.InvariantCulture), remoteValue, CustomTagUtil.CustomItemRemoteValue(item), out serrorMessage);
                        break;

                    case "NE":
                        relation = Strings.NotEqualThan;
                        if (localValue != CustomTagUtil.CustomItemLocalValue(item))
                            error = VerifyRelations(CustomTagUtil.CustomItemRemoteCommand(item).ToUpper(CultureInfo.InvariantCulture), remoteValue, CustomTagUtil.CustomItemRemoteValue(item), out serrorMessage);
                        break;

                    case "LT":
                        relation = Strings.LowerThan;
                        if (localValue < CustomTagUtil.CustomItemLocalValue(item))
                            error = VerifyRelations(CustomTagUtil.CustomItemRemoteCommand(item).ToUpper(CultureInfo.InvariantCulture), remoteValue, CustomTagUtil.CustomItemRemoteValue(item), out serrorMessage);
                        break;

                    case "LE":
                        relation = Strings.LowerOrEqualThan;
                        if (localValue <= CustomTagUtil.CustomItemLocalValue(item))
                            error = VerifyRelations(CustomTagUtil.CustomItemRemoteCommand(item).ToUpper(CultureInfo.InvariantCulture), remoteValue, CustomTagUtil.CustomItemRemoteValue(item), out serrorMessage);
                        break;

                    case "GT":
                        relation = Strings.GreaterThan;
                        if (localValue > CustomTagUtil.CustomItemLocalValue(item))
                            error = VerifyRelations(CustomTagUtil.CustomItemRemoteCommand(item).ToUpper(CultureInfo.InvariantCulture), remoteValue, CustomTagUtil.CustomItemRemoteValue(item), out serrorMessage);
                        break;

                    case "GE":
                        relation = Strings.GreaterOrEqualThan;
                        if (localValue >= CustomTagUtil.CustomItemLocalValue(item))
                            error = VerifyRelations(CustomTagUtil.CustomItemRemoteCommand(item).ToUpper(CultureInfo.InvariantCulture), remoteValue, CustomTagUtil.CustomItemRemoteValue(item), out serrorMessage);
                        break;
                }
                // error is only set by VerifyRelations, so it can be true only when the local test
                // held and the remote relation failed it.
                if (error)
                {
                    if (local.Section != null)
                        localDeviceName = local.Section.Name + " - " + local.VisibleName;
                    else
                        localDeviceName = local.VisibleName;

                    if (remote.Section != null)
                        remoteDeviceName = remote.Section.Name + " - " + remote.VisibleName;
                    else
                        remoteDeviceName = remote.VisibleName;

                    // The message names both parameters and the device, and gives the local
                    // relation with its constant and the remote relation text with its constant.
                    NotifyError(device.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_ConstantDependency, localDeviceName, device.MetaObject.Name, relation, CustomTagUtil.CustomItemLocalValue(item), remoteDeviceName, serrorMessage, CustomTagUtil.CustomItemRemoteValue(item));
                }
            }

        }

        /// <summary>
        /// Returns true when any rack in the CPU's configuration holds more than one module
        /// implementing IBusExpansion. For example, two such modules in one rack give true, while
        /// one in each of two racks gives false. It returns false when there is no CPU device, no
        /// matching device data or no such rack.
        /// </summary>
        public static bool CheckingRedundancyBus()
        {
            var device = CoDeSysDeviceHelper.GetCpuDevice(AP.Deps.Engine.Projects.PrimaryProject.Handle);
            if (device != null)
            {
                var deviceBase = Evsatro.Devices.DeviceData.Configuration.FindDevice(device.MetaObject);

                if (deviceBase != null)
                {
                    // GetDevicesByType returns a non-generic sequence, so each item is cast to
                    // RackDataBase by the foreach.
                    foreach (RackDataBase rack in deviceBase.Configuration.GetDevicesByType(typeof(RackDataBase)))
                    {
                        if (rack.GetModuleCount(typeof(IBusExpansion)) > 1)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        #endregion

        #region helpers interface IVerifier

        /// <summary>
        /// Instance form for the IVerifier interface; it forwards to the static overload with
        /// position -1.
        /// </summary>
        public IMessage NotifyError(Guid objectId, string message)
        {
            return NotifyError(objectId, -1, message);
        }

        /// <summary>
        /// Unlike the static warning overloads, this uses the message constructor that takes no
        /// position.
        /// </summary>
        public IMessage NotifyWarning(Guid objectId, string message)
        {
            IMessage warning = new ConstraintWarningMessage(AP.Deps.Engine.Projects.PrimaryProject.Handle, objectId, message);

            InsertMessage(warning);

            return warning;
        }

        /// <summary>
        /// Information messages follow the same path as errors and warnings: built for the primary
        /// project, then stored through InsertMessage.
        /// </summary>
        public IMessage NotifyInformation(Guid objectId, string message)
        {
            IMessage information = new ConstraintInformationMessage(AP.Deps.Engine.Projects.PrimaryProject.Handle, objectId, message);

            InsertMessage(information);

            return information;
        }

        public void ResetLibraryLayout()
        {
        }

        /// <summary>
        /// Bloquear/Desbloqueia categorias pelo ids na janela da biblioteca
        /// </summary>
        /// <param name="categories">Ids das categorias</param>
        /// <param name="block">Bloqueado/Desbloqueado</param>
        public void BlockLibraryBands(int[] categories, bool block)
        {
        }

        /// <summary>
        /// Bloquear/Desbloqueia devices na janela da biblioteca
        /// </summary>
        /// <param name="deviceIdList">LibraryId dos Devices</param>
        /// <param name="block">Bloqueado/Desbloqueado</param>
        public void BlockLibraryDevices(String[] deviceIdList, bool block)
        {

        }

        /// <summary>
        /// Iterator method: no part of it runs until the result is enumerated. It yields nothing
        /// when the device is null, has no master tool connector, or has no section with the
        /// verification name.
        /// </summary>
        [Obsolete("This method will be removed. It is no more used by any DD.")]
        public IEnumerable<global::Evsatro.Utilities.Verification.ParameterVerificationResult> VerifyConnectorParameters(IDeviceObject9 deviceObject)
        {
            if (deviceObject == null)
                yield break;

            IConnector masterTool = ParameterHelper.GetMasterToolConnector(deviceObject);
            if (masterTool == null)
                yield break;

            // Only parameters in the "Verifications" section are checked. Each parameter's type
            // name picks a verifier class in Evsatro.Devices by reflection, and names with no
            // matching type are skipped.
            IParameterSection2 section = SectionHelper.FindSection((masterTool.HostParameterSet as IParameterSet2).GetTopLevelSections(), VerificationSectionName);
            if (section == null)
                yield break;
            // Parameters are picked by comparing section names, so any parameter whose section
            // shares that name is included.
            List<IParameter> parameters = new List<IParameter>();
            foreach (IParameter param in masterTool.HostParameterSet)
            {
                if (param.Section != null && param.Section.Name.Equals(section.Name))
                    parameters.Add(param);
            }

            foreach (var param in parameters)
            {
                // Builds an assembly-qualified type name from the parameter's type; Type.GetType
                // returns null when the type cannot be found, and that parameter is then skipped.
                Type type = Type.GetType(string.Format(CultureInfo.InvariantCulture, "Evsatro.Devices.Verification.{0}, Evsatro.Devices", ParameterHelper.GetParameterType(param)));
                if (type == null)
                    continue;
                // Activator.CreateInstance needs a public parameterless constructor; a type that
                // does not implement IParameterVerifier gives null after the cast and yields no
                // result.
                IParameterVerifier verifier = Activator.CreateInstance(type) as IParameterVerifier;
                if (verifier != null)
                    yield return verifier.Verify(deviceObject.Connectors, param);
            }
        }


        #region helpers

        /// <summary>
        /// Stores data in MessageStore and writes the returned offset and length into the message's
        /// Position and Length, replacing any position it had. Messages not derived from
        /// ConstraintMessageBase are left unchanged.
        /// </summary>
        [Obsolete("This method gives a wrong comprehension of how Message Storage works and should not be used anymore.")]
        public void SetMessageData(IMessage message, object data)
        {
            ConstraintMessageBase m = message as ConstraintMessageBase;
            if (m == null)
                return;

            long offset;
            short length;
            MessageStore.StoreMessageObject(data, out offset, out length);
            m.Position = offset;
            m.Length = length;
        }

        #endregion
        #endregion

        #region helpers

        /// <summary>
        /// The one place where constraint messages enter message storage; every Notify method ends
        /// here, under the shared compilation category.
        /// </summary>
        private static void InsertMessage(IMessage message)
        {
            AP.Deps.MessageStorage.AddMessage(CompilationMessages, message);
        }

        #endregion

        #region helpers

        /// <summary>
        /// Lazily yields devices whose runtime type can be assigned to interfaceType, from the
        /// given configuration only or, when none is given, from every configuration available for
        /// the project handle. For example, passing an interface yields each device whose class
        /// implements it, across all configurations, in order.
        /// </summary>
        private static IEnumerable GetVerifiableDevices(int projectHandle, Type interfaceType, Configuration configuration = null)
        {
            IEnumerable<Configuration> configurations;
            if (configuration != null)
                configurations = new[] { configuration };
            else
                configurations = Configuration.GetAvailableConfigurations(projectHandle);

            foreach (var config in configurations)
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

        #region helpers SOE

        /// <summary>
        /// Called from OnAllSystemInstancesAvailable, where the IDataLocationUpdate system instance
        /// can be fetched.
        /// </summary>
        private static void AddTypesToDataLocationUpdate()
        {
            var locationUpdate = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDataLocationUpdate>();
            // Registers the EtherCAT and SOE binding types so that data location updates also handle those
            // variables.
            locationUpdate.AddDeviceBindingType(typeof(Bindings.EtherCATMaster.DeviceEditorEthercatBinding));
            locationUpdate.AddDeviceBindingType(typeof(Bindings.EtherCATMaster.DeviceEthercatSlaveBinding));
            locationUpdate.AddDeviceBindingType(typeof(SoeVariableVeltebexForNX3030));
            locationUpdate.AddDeviceBindingType(typeof(SoeVariableVeltebexForNX3020));
            locationUpdate.AddDeviceBindingType(typeof(SoeVariableWelderaForNX3020));
            locationUpdate.AddDeviceBindingType(typeof(SoeVariableWelderaForNX3030));
        }
        #endregion

        /// <summary>
        /// Compares only the first three comma-separated fields, with ordinal string equality. For
        /// example, "10,0,5,1" and "10,0,5,2" give true, while "10,0,6,1" gives false. Either
        /// string must hold at least three fields, or the indexing throws IndexOutOfRangeException.
        /// </summary>
        private static bool HasSameSubnet(string subnet, string subnetRedundancy)
        {
            var arraySubnet = subnet.Split(',');
            var arraySubnetRedundancy = subnetRedundancy.Split(',');
            if (arraySubnet[0].Equals(arraySubnetRedundancy[0]) && arraySubnet[1].Equals(arraySubnetRedundancy[1]) && arraySubnet[2].Equals(arraySubnetRedundancy[2]))
                return true;
            else
                return false;
        }

        /// <summary>
        /// For each child of every category-32 device, checks the rack's power balance and, for
        /// devices that are not Ponto, whether the modules fit into the rack's slots. Errors are
        /// tied to the child device and named as "&lt;parent name&gt; : Slave &lt;address&gt;".
        /// </summary>
        private static void VerifyProfibusSlaveConsumptionAndRackSlotsOverflow()
        {
            foreach (var profibusSlave in CoDeSysDeviceHelper.GetDevicesByCategory(AP.Deps.Engine.Projects.PrimaryProject.Handle, 32))
            {
                foreach (var child in profibusSlave.MetaObject.SubObjectGuids)
                {
                    var device = CoDeSysDeviceHelper.GetDevice(profibusSlave.MetaObject.ProjectHandle, child);
                    if (device != null)
                    {
                        int slaveConsumption = 0;
                        int remConsumption = 0;
                        int slaveAddress = 0;
                        int rackSlotsOverflow = 0;

                        // Every connector is checked without a break, so when several connectors
                        // hold parameter 327681 the last one found wins. A value that does not
                        // parse gives address 0.
                        foreach (var connector in device.Connectors)
                        {
                            var param = ParameterHelper.GetConnectorParameter(327681, connector);
                            if (param != null)
                                slaveAddress = int.TryParse(param.Value, out slaveAddress) ? slaveAddress : 0;
                        }

                        Rack rack = ProfibusHelper.ProfibusSlaveRackConfiguration(device);

                        if (rack != null)
                        {
                            // remConsumption starts at minus the rack's own consumption and
                            // rackSlotsOverflow at the rack's slot count; each module then
                            // subtracts from them.
                            remConsumption -= rack.Consumption;
                            rackSlotsOverflow += rack.Slots;

                            foreach (Module module in rack.Modules)
                            {
                                //Importante notar que esse consumo sempre será mais um, pois o próprio mestre é um módulo.
                                if (module.Name == device.DeviceInfo.OrderNumber || module.Name == "PO8085")
                                {
                                    // Modules named like the device's order number, or PO8085, add
                                    // to slaveConsumption; all other modules are subtracted from
                                    // remConsumption.
                                    slaveConsumption += module.Consumption;
                                }
                                else
                                {
                                    remConsumption -= module.Consumption;
                                }
                                // Every module, counted in the sum or not, uses up its slot size.
                                rackSlotsOverflow -= module.SlotSize;
                            }

                            //Compara os consumos.
                            if (slaveConsumption < remConsumption)
                            {
                                // Raised when slaveConsumption < remConsumption. For example,
                                // matched modules summing to 200 against a remConsumption of 250
                                // report an error with 250 and 200.
                                NotifyError(child, Strings.RackDataBase_ConsumptionOverflow,
                                    String.Format(CultureInfo.InvariantCulture, "{0} : Slave {1}", profibusSlave.MetaObject.Name,
                                    slaveAddress), remConsumption, slaveConsumption);
                            }

                            //Compara os slots.
                            if (!ProfibusHelper.IsProfibusPonto(device.DeviceIdentification.Id))
                            {
                                // Example: a rack of 8 slots with three modules of slot size 3
                                // leaves 8 - 9 = -1, which is reported with the rack's name.
                                if (rackSlotsOverflow < 0)
                                {
                                    NotifyError(child, Strings.RackDataBase_SlotsOverflow,
                                       String.Format(CultureInfo.InvariantCulture, "{0} : Slave {1}", profibusSlave.MetaObject.Name,
                                       slaveAddress), rack.Name);
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each category-32 device, reads five limits from its connectors and then walks the
        /// rack of each Ponto child, counting segments and modules against them. A limit taken from
        /// a parameter reports an error when exceeded, while a default limit reports only a
        /// warning.
        /// </summary>
        private static void VerifyPontoRules(int projectHandle)
        {
            foreach (var profibusMastersPonto in CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 32))
            {
                //Defaults
                string[] CouplingBoards = new string[3] { "PO9097", "PO9098", "PO9999" };
                // Each flag stays true while its limit still holds the built-in default, and
                // decides between warning and error below.
                bool defaultMaxNumberOfSegments = true, defaultMaxNumberOfModules = true,
                     defaultMaxNumberOfModulesWithoutPS = true, defaultMaxNumberOfModulesPerSegment = true,
                     defaultMaxNumberOfSegmentsWithoutPS = true;
                // Defaults used when no connector holds the parameter or its value does not parse.
                int maxNumberOfSegments = 4;
                int maxNumberOfModules = 20;
                int maxNumberOfPowerlessModulesPerSegment = 12;
                int maxNumberOfModulesPerSegment = 10;
                int maxNumberOfSegmentsWithoutPS = 2;
                IParameter maxNumberOfSegmentsObject = null;
                IParameter maxNumberOfModulesObject = null;
                IParameter maxNumberOfModulesWithoutPSObject = null;
                IParameter maxNumberOfModulesPerSegmentObject = null;
                IParameter maxNumberOfSegmentsWithoutPSObject = null;

                //Get values
                foreach (var connector in profibusMastersPonto.Connectors)
                {
                    // Each limit is read from the first connector that has it; later connectors
                    // cannot replace it.
                    if (maxNumberOfSegmentsObject == null)
                    {
                        maxNumberOfSegmentsObject = ParameterHelper.GetConnectorParameter(2231369800, connector);
                        if (maxNumberOfSegmentsObject != null)
                        {
                            defaultMaxNumberOfSegments = false;
                            // The flag is cleared as soon as the parameter exists, so a value that
                            // fails to parse keeps the default number but is reported as an error,
                            // not a warning.
                            maxNumberOfSegments = int.TryParse(maxNumberOfSegmentsObject.Value, out maxNumberOfSegments) ? maxNumberOfSegments : 4;
                        }
                    }

                    if (maxNumberOfModulesObject == null)
                    {
                        maxNumberOfModulesObject = ParameterHelper.GetConnectorParameter(2231369801, connector);
                        if (maxNumberOfModulesObject != null)
                        {
                            defaultMaxNumberOfModules = false;
                            maxNumberOfModules = int.TryParse(maxNumberOfModulesObject.Value, out maxNumberOfModules) ? maxNumberOfModules : 20;
                        }
                    }

                    if (maxNumberOfModulesWithoutPSObject == null)
                    {
                        maxNumberOfModulesWithoutPSObject = ParameterHelper.GetConnectorParameter(2231369802, connector);
                        if (maxNumberOfModulesWithoutPSObject != null)
                        {
                            defaultMaxNumberOfModulesWithoutPS = false;
                            maxNumberOfPowerlessModulesPerSegment = int.TryParse(maxNumberOfModulesWithoutPSObject.Value, out maxNumberOfPowerlessModulesPerSegment) ? maxNumberOfPowerlessModulesPerSegment : 12;
                        }
                    }

                    if (maxNumberOfModulesPerSegmentObject == null)
                    {
                        maxNumberOfModulesPerSegmentObject = ParameterHelper.GetConnectorParameter(2231369804, connector);
                        if (maxNumberOfModulesPerSegmentObject != null)
                        {
                            defaultMaxNumberOfModulesPerSegment = false;
                            maxNumberOfModulesPerSegment = int.TryParse(maxNumberOfModulesPerSegmentObject.Value, out maxNumberOfModulesPerSegment) ? maxNumberOfModulesPerSegment : 10;
                        }
                    }

                    if (maxNumberOfSegmentsWithoutPSObject == null)
                    {
                        maxNumberOfSegmentsWithoutPSObject = ParameterHelper.GetConnectorParameter(2231369803, connector);
                        if (maxNumberOfSegmentsWithoutPSObject != null)
                        {
                            defaultMaxNumberOfSegmentsWithoutPS = false;
                            maxNumberOfSegmentsWithoutPS = int.TryParse(maxNumberOfSegmentsWithoutPSObject.Value, out maxNumberOfSegmentsWithoutPS) ? maxNumberOfSegmentsWithoutPS : 2;
                        }
                    }

                    // Stops scanning connectors once all five limits have been found.
                    if (!defaultMaxNumberOfSegments && !defaultMaxNumberOfModules && !defaultMaxNumberOfModulesWithoutPS && !defaultMaxNumberOfModulesPerSegment && !defaultMaxNumberOfSegmentsWithoutPS)
                    {
                        break;
                    }
                }


                foreach (var child in profibusMastersPonto.MetaObject.SubObjectGuids)
                {
                    var device = CoDeSysDeviceHelper.GetDevice(projectHandle, child);
                    // Only children that are Ponto devices and have a rack configuration are
                    // checked; other children are skipped.
                    if (device != null && ProfibusHelper.IsProfibusPonto(device.DeviceIdentification.Id))
                    {
                        Rack rack = ProfibusHelper.ProfibusSlaveRackConfiguration(device);

                        if (rack != null)
                        {
                            // segments and segmentsWithoutPS start at 1, so the first PO8500 or
                            // PO8501 module makes 2. With a limit of 4, the fourth such module
                            // gives 5 > 4 and reports once.
                            int segments = 1;
                            int segmentsWithoutPS = 1;
                            int modulesPonto = 0;
                            int powerlessModulesPerSegment = 0;
                            int modulesPerSegment = 0;

                            foreach (Module module in rack.Modules)
                            {
                                if (module.Name == "PO8500" || module.Name == "PO8501")
                                {
                                    // Counters only grow while still within their limit, so once a
                                    // counter passes it, it stops changing and the same message is
                                    // not repeated for that rack.
                                    if (segments <= maxNumberOfSegments)
                                    {
                                        segments++;
                                        if (segments > maxNumberOfSegments)
                                        {
                                            if (defaultMaxNumberOfSegments)
                                            {
                                                NotifyWarning(child, Strings.PontoProfibus_MaxNumberOfSegments, maxNumberOfSegments);
                                            }
                                            else
                                            {
                                                NotifyError(child, Strings.PontoProfibus_MaxNumberOfSegments, maxNumberOfSegments);
                                            }
                                        }
                                    }
                                    // segmentsWithoutPS is counted on the same modules but can be
                                    // reset by PO8085 below, so it measures the segments since the
                                    // last PO8085.
                                    if (segmentsWithoutPS <= maxNumberOfSegmentsWithoutPS)
                                    {
                                        segmentsWithoutPS++;
                                        if (segmentsWithoutPS > maxNumberOfSegmentsWithoutPS)
                                        {
                                            if (defaultMaxNumberOfSegmentsWithoutPS)
                                            {
                                                NotifyWarning(child, Strings.PontoProfibus_MaxNumberOfSegmentsWithoutPS, maxNumberOfSegmentsWithoutPS);
                                            }
                                            else
                                            {
                                                NotifyError(child, Strings.PontoProfibus_MaxNumberOfSegmentsWithoutPS, maxNumberOfSegmentsWithoutPS);
                                            }
                                        }
                                    }
                                }

                                var moduleNode = module as Module;

                                int moduleSlot;
                                // Only the part before the first underscore is compared with the
                                // coupling boards, so "PO9097_2" is treated as "PO9097" and not
                                // counted.
                                string moduleName = moduleNode.Name.Split('_')[0];

                                // A module counts toward the three module limits only when its
                                // slot text is an integer and it is not a coupling board.
                                if (int.TryParse(moduleNode.SlotText, NumberStyles.Integer, CultureInfo.InvariantCulture, out moduleSlot) && !CouplingBoards.Contains(moduleName))
                                {
                                    if(modulesPonto <= maxNumberOfModules)
                                    {
                                        modulesPonto++;
                                        if (modulesPonto > maxNumberOfModules)
                                        {
                                            if (defaultMaxNumberOfModules)
                                            {
                                                NotifyWarning(child, Strings.PontoProfibus_MaxNumberOfModules, maxNumberOfModules);
                                            }
                                            else
                                            {
                                                NotifyError(child, Strings.PontoProfibus_MaxNumberOfModules, maxNumberOfModules);
                                            }
                                        }
                                    }
                                    // modulesPerSegment is reset only by PO7078, so it counts the
                                    // modules since the last one.
                                    if (modulesPerSegment <= maxNumberOfModulesPerSegment)
                                    {
                                        modulesPerSegment++;
                                        if (modulesPerSegment > maxNumberOfModulesPerSegment)
                                        {
                                            if (defaultMaxNumberOfModulesPerSegment)
                                            {
                                                NotifyWarning(child, Strings.PontoProfibus_MaxNumberOfModulesPerSegment, maxNumberOfModulesPerSegment);
                                            }
                                            else
                                            {
                                                NotifyError(child, Strings.PontoProfibus_MaxNumberOfModulesPerSegment, maxNumberOfModulesPerSegment);
                                            }
                                        }
                                    }
                                    // powerlessModulesPerSegment is reset only by PO8085, so it
                                    // counts the modules since the last one.
                                    if (powerlessModulesPerSegment <= maxNumberOfPowerlessModulesPerSegment)
                                    {
                                        powerlessModulesPerSegment++;
                                        if (powerlessModulesPerSegment > maxNumberOfPowerlessModulesPerSegment)
                                        {
                                            if (defaultMaxNumberOfModulesWithoutPS)
                                            {
                                                NotifyWarning(child, Strings.PontoProfibus_MaxNumberOfModulesWithoutPS, maxNumberOfPowerlessModulesPerSegment);
                                            }
                                            else
                                            {
                                                NotifyError(child, Strings.PontoProfibus_MaxNumberOfModulesWithoutPS, maxNumberOfPowerlessModulesPerSegment);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The resets compare the full module name and sit in the else
                                    // branch; since PO7078 and PO8085 are not coupling boards,
                                    // they reset counters only when their slot text is not an
                                    // integer.
                                    if(moduleNode.Name == "PO7078")
                                    {
                                        // A counter that has already passed its limit is not
                                        // reset, so it stays frozen above the limit.
                                        if(modulesPerSegment <= maxNumberOfModulesPerSegment)
                                        {
                                            modulesPerSegment = 0;
                                        }
                                    }
                                    if(moduleNode.Name == "PO8085")
                                    {
                                        if (powerlessModulesPerSegment <= maxNumberOfPowerlessModulesPerSegment)
                                        {
                                            powerlessModulesPerSegment = 0;
                                        }
                                        if (segmentsWithoutPS <= maxNumberOfSegmentsWithoutPS)
                                        {
                                            // The reset sets this counter to 0, though it starts
                                            // the rack at 1.
                                            segmentsWithoutPS = 0;
                                        }
                                    }
                                }
                            }
                            // A rack whose last module is PO7078 is reported as an error, whatever
                            // the counts above.
                            Module lastModule = rack.Modules.Last() as Module;
                            if (lastModule != null)
                            {
                                if(lastModule.Name == "PO7078")
                                {
                                    NotifyError(child, Strings.PontoProfibus_BusLastModule, lastModule.Name);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search that skips null entries and compares with ordinal string equality, so case
        /// matters. An empty array or a null key gives false.
        /// </summary>
        private static bool IsStringInArray(string[] strArray, string key)
        {
            for (var i = 0; i < strArray.Length; i++)
            {
                var objectItem = strArray[i];

                if (objectItem != null)
                {
                    if (objectItem.ToString(CultureInfo.InvariantCulture) == key)
                        return true;
                }
            }
            return false;
        }

        #endregion
    }
}
