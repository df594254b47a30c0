/*
 * Runs project-wide rule checks for the diagram editor and reports any breaches through
 * NotifyError and NotifyWarning. OnBeforeCompile drives most of this part: it leaves early unless
 * a primary project has an active application and a Nexto PLC device. It then runs
 * auto-connection, the device and version checks and a long fixed list of Verify methods, saving
 * the project when it is dirty. OnObjectModified keeps a CPU's slot parameter in step with its
 * rack and sends change events to common validation. The EtherCAT and consumption checks are
 * driven by counts that other checks return.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.ProjectArchiveAccess;
using _3S.ElreVia.Core.TestInitialization;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.TaskConfig;
using _3S.ElreVia.Utilities;
using CodeBase;
using CodeBase.Customization;
using CodeBase.Enuns;
using CodeBase.Extensions;
using CodeBase.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Evsatro.Devices;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.DiagramEditor.Plugin.Specials.CompactPlcs;
using Evsatro.DiagramEditor.Plugin.Specials.Routing;
using Evsatro.Forms;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.Verification;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Verifies some constraints over the project. Implements <see cref="IVerifier"/>.
    /// </summary>
    public partial class ProjectConstraintsVerifier : IVerifier
    {
        /// <summary>
        /// Runs for each modified object. It is skipped while ProjectUpdate.IsUpdating, so changes
        /// made during a project update neither rewrite parameters nor trigger validation.
        /// </summary>
        private void OnObjectModified(Object sender, ObjectModifiedEventArgs e)
        {
            if (ProjectUpdate.IsUpdating)
            {
                return;
            }

            // FindDevice returns a CpuDataBase only when the modified object is a CPU. For other
            // devices the slot update is skipped and only the later validation runs.
            CpuDataBase cpu = Configuration.FindDevice(e.ObjectGuid, e.ProjectHandle) as CpuDataBase;
            if(cpu != null)
            {
                Editor editor = new Editor(cpu.MetaObject);
                // Looks up the CPU's slot parameter on its connector module type. When the
                // parameter is absent, nothing is written, but the editor is still saved below.
                IParameter cpuSlot = ParameterHelper.GetParameter(2147483764, cpu.DeviceObject, (cpu as CpuDataBase).CPUConnectorModuleType);
                RackDataBase rack = cpu.Rack;
                // A rack without bus connectors forces the slot text to "255". Otherwise the CPU's
                // RackSlot is used, for example slot 3 gives "3". A CPU with no rack also uses
                // RackSlot.
                String str = (rack != null && !rack.HasBusConnectors) ? 255.ToString(CultureInfo.InvariantCulture) : cpu.RackSlot.ToString(CultureInfo.InvariantCulture);
                // Writes only when the text differs, so a value that is already correct is left
                // alone.
                if (cpuSlot != null && cpuSlot.Value != str)
                {
                    ParameterHelper.SetParameter(str, editor, cpuSlot);
                }
                editor.Save(true);
            }

            // The redundancy configuration object is excluded from the UI validation that follows.
            var obj = SystemInstances.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
            if (obj != null && obj.Name == RedundancyHelper.RedundancyConfigurationObjectName)
            {
                return;
            }

            // With the "noUI" command-line switch, no editor-based validation runs. The front view
            // may not be a DiagramEditorWrapper, in which case null is passed to
            // CommonEventsValidation.
            if (!new CommandLine().ContainsSwitch("noUI"))
            {
                var cae = SystemInstances.Engine.Frame.EditorViewInFront as DiagramEditorWrapper;
                CommonEventsValidation(cae, new Devices.Verification.CommonObjectEventArgs(Devices.Verification.CommonEventType.ParameterChanged, e.ProjectHandle, e.ObjectGuid, null));
            }
        }

        /// <summary>
        /// Subscribes OnDeviceUpdated each time it is called, so a second call would make the
        /// handler run twice per update.
        /// </summary>
        private void AttachToDeviceManager()
        {
            IDeviceManager deviceManager = _instanceFactory.GetSystemInstance<IDeviceManager>();
            deviceManager.DeviceUpdated += new DeviceEventHandler(OnDeviceUpdated);
        }

        /// <summary>
        /// Compile-time entry point, and the order of its steps matters. Auto-connection runs
        /// before any check, so checks see the connected cables. The project is saved before and
        /// after the main checks, because they can leave it dirty. The EtherCAT and consumption
        /// checks come last because they depend on counts returned by other Verify methods.
        /// </summary>
        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            // Without a primary project or an active application there is nothing to compile, so
            // no rule runs.
            if (project == null || project.ActiveApplication == Guid.Empty)
            {
                return;
            }

            if (CoDeSysDeviceHelper.GetNextoPlcDevice(project) == null)
            {
                return;
            }

            // When VerifyPrimaryRedundantCpu returns true, every remaining check is skipped for
            // this compile.
            if (VerifyPrimaryRedundantCpu(project.Handle)) return;

            BusExpansionCablesAutoConnection.Instance.RunAutoConnection();

            List<IDeviceDescription> relevantDevices = CoDeSysDeviceHelper.GetRelevantDevices();
            // Each relevant device description needs a MasterTool connector whose device object
            // passes the version check. If either is missing, an unanchored error names the device
            // id and the running software version.
            foreach (IDeviceDescription description in relevantDevices)
            {
                IConnector connector = ParameterHelper.GetMasterToolConnector(description);

                if (connector == null || !CoDeSysDeviceHelper.IsDeviceVersionCompatible(connector.GetDeviceObject(), false))
                {
                    string msg = string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_NoMinVerOrIncompatibleDevice, description.DeviceIdentification.Id, Key.SoftwareInformation.CurrentVersion.Version);
                    NotifyError(Guid.Empty, msg);
                }

            }

            // Saves only when there are unsaved changes and CoDeSysDeviceHelper.CanSaveProject
            // allows it.
            if (project.Dirty && CoDeSysDeviceHelper.CanSaveProject)
            {
                project.Save();
            }

            // Any build stage other than Release adds a general warning naming the stage and the
            // OEM product name.
            if (Key.SoftwareInformation.CurrentVersion.Stage != Key.DevelopmentStage.Release)
            {
                String text = string.Format(CultureInfo.InvariantCulture, Oem.GetString("ProjectConstraintsVerifier_VersionWarning"),
                    Key.DevelopmentStageToString.ToString(Key.SoftwareInformation.CurrentVersion.Stage), ProductOEMCustomization.Name);
                NotifyWarning(Guid.Empty, text);
            }

            new ProjectInformation(project).Verify(this);
            VerifyProfileToRedundantProject(project.Handle);

            // Every device that implements IVerifiableOnCompilation verifies itself against this
            // verifier. The false argument is passed unchanged.
            foreach (object item in GetVerifiableDevices(project.Handle, typeof(Devices.Verification.IVerifiableOnCompilation), null))
            {
                ((Devices.Verification.IVerifiableOnCompilation)item).Verify(this, false);
            }
            
            CheckVersionConstraints();
            VerifyIOModulesInterruptSources();
            VerifyRedundancyProfibus(project.Handle);
            VerifyProfibusIONumber(project.Handle);
            VerifyRedundancyEthernet(project.Handle);
            VerifyEthernetDhcpSettings(project.Handle);
            VerifyEthernetSubModules(project.Handle);
            VerifyDiagVariableOverlap(project.Handle);
            VerifyDuplicateTcpPort(project.Handle);
            VerifyIpsSNTP(project.Handle);
            VerifyDuplicateSlaveAddress(project.Handle);
            VerifyVariablesInPOUs(project.Handle);
            VerifyIfNX3003HasOnlyIOModules(project.Handle);

            // The disconnected-modules check can be turned off through
            // ConfigurationOptions.NotVerifyDisconnectedModules.
            if (!ConfigurationOptions.NotVerifyDisconnectedModules.Value)
            {
                VerifyNotConnectedModules(project.Handle);
            }

            VerifyModulesInIncorrectRack(project.Handle);
            VerifyDependencies(project.Handle);
            VerifyNumberOfInstances(project.Handle);
            VerifyRecipeManager(project.Handle);
            VerifyNumberOfCentralControls(project.Handle);
            VerifyNumberOfIec61850Servers(project.Handle);
            VerifyNumberOfDpModules(project.Handle);
            VerifyIec104Server(project.Handle);
            VerifyProfibusSlaveConsumptionAndRackSlotsOverflow();
            VerifyPontoRules(project.Handle);
            VerifyEtherNetIPProtocol(project.Handle);
            Specials.CompactPlcs.Verifier.Verify(project.Handle);
            // The checks above can change the project, for example through auto-connection or
            // parameter updates, so it is saved again when dirty.
            if (project.Dirty && CoDeSysDeviceHelper.CanSaveProject)
            {
                project.Save();
            }

            // The EtherCAT checks run only when the CPU supports EtherCAT and at least one
            // EtherCAT instance exists. The bus-cycle check inside reads an EtherCAT connector
            // that it assumes exists.
            if (VerifyCPSupportsEthecat(project.Handle) && VerifyNumberEthecatInProject(project.Handle) > 0)
            {
                VerifyEtherCAT_CiclycTimeOfClockDistributedValue(project.Handle);
                VerifyMoreDevicesWithEtherCat(project.Handle);

                // The slave cycle-time check is needed only when the total slave count from all
                // EtherCAT masters is above zero.
                if (VerifyNumberOfEthercatMasterSlaves(project.Handle) > 0)
                {
                    VerifyCycleTimeInSlaveEthercat(project.Handle); 
                } 
                VerifyExistsEthecatAndNICTeaming(project.Handle);
            }
           
            // The module count from VerifyNJModules decides below whether a consumption overrun is
            // only a warning or an error.
            int numberNJ = VerifyNJModules(project.Handle);

            VerifyMaxCurrentConsumptionOfUCP(project.Handle, numberNJ);
        }

        /// <summary>
        /// Applies only when the CPU is an NX3003Data mounted in a rack. Every other device in that
        /// rack must pass CoDeSysDeviceHelper.IsIoModule.
        /// </summary>
        private void VerifyIfNX3003HasOnlyIOModules(int projectHandle)
        {
            NX3003Data nx3003 = Configuration.FindDevice(CoDeSysDeviceHelper.GetCpuDevice(projectHandle)?.MetaObject) as NX3003Data;
            if (nx3003 != null && nx3003.Rack != null)
            {
                // Distinct removes repeated GUIDs, so a module that fills several slots is
                // reported only once.
                IEnumerable<Guid> modulesList = nx3003.Rack.GetDeviceList().Distinct();
                Guid nx3003Guid = nx3003.MetaObject.ObjectGuid;

                foreach (var item in modulesList)
                {
                    // Empty GUIDs (free slots) and the CPU itself are not checked.
                    if (item != Guid.Empty && item != nx3003Guid)
                    {
                        var module = CoDeSysDeviceHelper.GetDevice(projectHandle, item);
                        if (!CoDeSysDeviceHelper.IsIoModule(module))
                        {
                            NotifyError(item, Strings.ProjectConstraintsVerifier_DeviceDoesntSupportDevice, nx3003.DeviceName, module.DeviceInfo.Name);                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks rack power only for NX3003, NX3004, NX3005, NX5100 and NX5101 CPUs. It reads two
        /// limits from connector id 1 and compares the rack's total draw against them. A draw above
        /// the first limit but not above the second is reported. A draw above both limits is not
        /// reported here.
        /// </summary>
        private void VerifyMaxCurrentConsumptionOfUCP(int projectHandle, int numberNJ)
        {
            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);

            if (cpu != null)
            {
                DeviceDataBase cpuData = Configuration.FindDevice(cpu.MetaObject.ObjectGuid, projectHandle);
                if (cpuData != null)
                {
                    if (cpuData is NX3003Data
                        || cpuData is NX3004Data
                        || cpuData is NX3005Data
                        || cpuData is NX5100Data
                        || cpuData is NX5101Data)
                    {
                        IParameter powerNe, powerLostNe;
                        powerNe = ParameterHelper.GetConnectorParameter(2231369742, ((IConnectorCollection2)cpu.Connectors).GetById(1));
                        powerLostNe = ParameterHelper.GetConnectorParameter(2231369728, ((IConnectorCollection2)cpu.Connectors).GetById(1));
                        // Both limit parameters must exist, or the check is skipped. Values that
                        // GetIntegerValue cannot read fall back to 0.
                        if (powerNe != null && powerLostNe != null)
                        {
                            int currentConsumption = 0;
                            currentConsumption = ParameterHelper.GetIntegerValue(powerNe, currentConsumption);

                            int powerlostValue = 0;
                            powerlostValue = ParameterHelper.GetIntegerValue(powerLostNe, powerlostValue);

                            CpuDataBase cpuPeripheral = (cpuData as CpuDataBase);

                            RackDataBase rack = cpuPeripheral.Rack;
                            int rackNum = cpuPeripheral.RackNum;

                            if (rack != null)
                            {
                                // Consumption values are summed with the sign they carry and then
                                // negated, so drawn current becomes positive. For example, modules
                                // at -1200 plus the rack at -100 give 1300.
                                int consumption = (DeviceHelper.GetConsumptionOfModulesList(rack.GetDeviceList(), cpuData.Configuration) + rack.CurrentConsumption) * -1;
                                // With currentConsumption 1000 and powerlostValue 1500, a draw of
                                // 1300 is reported. A draw of 900 or 1600 is not.
                                if (consumption > currentConsumption && consumption <= powerlostValue)
                                {
                                    // When counted modules are present, the user sees a prompt and
                                    // the result is a warning. Otherwise the same overrun is an
                                    // error with a different message.
                                    if (numberNJ > 0)
                                    {
                                        PromptBox prompt = new PromptBox() { Text = Strings.CustomizedLoginActiveApplicationCommand_DontShowAgainTitle, lbMessage = { Text = string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_MaxConsumptionExceededOfUCPCapacity, string.Format(CultureInfo.InvariantCulture, "Rack {0}", rackNum), consumption, currentConsumption) } };
                                        prompt.dontShowAgainCheckBoxCurrentConsumption.Text = Strings.CustomizedLoginActiveApplicationCommand_DontShowAgainCB;
                                        // The stored don't-show-again choice preloads the
                                        // checkbox, and after the dialog closes the user's new
                                        // choice is written back to DontShowAgainMessage.
                                        prompt.DontShowAgainCheckBoxCurrentConsumption = DontShowAgainMessage.DoNotShowAgainMessageCurrentConsumptionCB;                                        
                                        prompt.ShowDialog();
                                        DontShowAgainMessage.DoNotShowAgainMessageCurrentConsumptionCB = prompt.DontShowAgainCheckBoxCurrentConsumption;
                                        NotifyWarning(cpuData.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_MaxConsumptionExceededOfUCPCapacity, string.Format(CultureInfo.InvariantCulture, "Rack {0}", rackNum), consumption, currentConsumption));
                                    }
                                    else
                                    {
                                        NotifyError(cpuData.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_MaxConsumptionExceededOfUCPCapacitNXModules, string.Format(CultureInfo.InvariantCulture, "Rack {0}", rackNum), consumption, currentConsumption));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts devices of type 40065 whose module family is JetFamilyId, and returns that count.
        /// It also counts modules of other families that are missing from Oem.NJCompatibleModules.
        /// Errors are raised only when the first count is above zero.
        /// </summary>
        private int VerifyNJModules(int projectHandle)
        {
            int countNJ = 0;
            int countIncompatibles = 0;

            bool isHalfClusterConfiguration = RedundancyHelper.GetRedundancyInfo(projectHandle) == RedundancyInfoEnum.HALFCLUSTER;

            IEnumerable<IDeviceObject> devices = ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle);

            foreach (IDeviceObject deviceObject in devices)
            {
                // When Oem.NJCompatibleModules is null, no device is counted, so the method
                // returns 0 and reports nothing.
                if (deviceObject.DeviceIdentification.Type == 40065 && Oem.NJCompatibleModules != null)
                {
                    ModuleBase module = DeviceBuilder.FindDeviceById(deviceObject.DeviceIdentification.Id) as ModuleBase;
                    if (module != null)
                    {
                        if (module.Family.Equals(DeviceCategories.JetFamilyId))
                        {
                            ++countNJ;
                        }

                        // A JetFamilyId module is never counted as incompatible, even when its
                        // name is not in the compatible list.
                        if (!Oem.NJCompatibleModules.CompatibleModules.Contains(deviceObject.DeviceInfo.Name))
                        {
                            if (!module.Family.Equals(DeviceCategories.JetFamilyId))
                            {
                                ++countIncompatibles;
                            }
                        }
                    }
                }
            }

            if (countNJ > 0)
            {
                // A half-cluster redundancy setup is rejected unless
                // ConfigurationOptions.UnlockNJHalfcluster is set.
                if (isHalfClusterConfiguration && !ConfigurationOptions.UnlockNJHalfcluster.Value)
                {
                    NotifyError(Guid.Empty, Resources.Strings.ProjectConstraintsVerifier_NJHalfCluster);
                }

                // Incompatible modules are rejected unless ConfigurationOptions.UnlockNJModules is
                // set.
                if (countIncompatibles > 0 && !ConfigurationOptions.UnlockNJModules.Value)
                {
                    NotifyError(Guid.Empty, Resources.Strings.ProjectConstraintsVerifier_NJIncompatibles);
                }
            }
                
            return countNJ;
        }

        /// <summary>
        /// For each NX5001 device, compares the total input and output sizes of the PROFIBUS
        /// devices under it with the limits stored on its connector 32. Each limit that is exceeded
        /// gets its own error, giving the totals and the limit.
        /// </summary>
        private void VerifyProfibusIONumber(int projectHandle)
        {
            IEnumerable<IDeviceObject> deviceObjects = ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle);

            foreach (IDeviceObject deviceObject in deviceObjects)
            {
                if (deviceObject.DeviceIdentification.Id == NX5001.DeviceIdentificationId)
                {
                    var currentNx5001 = deviceObject.MetaObject.Object as IDeviceObject;
                    IConnector NX5001connector = ParameterHelper.GetConnector(currentNx5001, 32);

                    // If either limit parameter is missing, break ends the loop over all devices,
                    // so later NX5001 devices are not checked either.
                    if (!NX5001connector.HostParameterSet.Contains(2147487826) || !NX5001connector.HostParameterSet.Contains(2147487825))
                    {
                        break;
                    }

                    int PROFIBUSInputVariablesNumber = Convert.ToInt32(NX5001connector.HostParameterSet.GetParameter(2147487826).Value, CultureInfo.InvariantCulture);
                    int PROFIBUSOuputVariablesNumber = Convert.ToInt32(NX5001connector.HostParameterSet.GetParameter(2147487825).Value, CultureInfo.InvariantCulture);

                    int AmountInputVariables = 0;
                    int AmountOutputVariables = 0;

                    // Collects the PROFIBUS objects under this NX5001. Each object is handled
                    // according to what its parent is.
                    var listMetaObject = ProfibusHelper.RecursiveProfibusGet(deviceObject.MetaObject);
                   

                    foreach (var metaObj in listMetaObject)
                    {                        

                        // Children of a PROFIBUS master are read through connector 33, and other
                        // objects through connector 36. The input and output parameter ids are the
                        // same on both paths.
                        if (ProfibusHelper.IsProfibusMaster((SystemInstances.ObjectMgr.GetObjectToRead(metaObj.ProjectHandle, metaObj.ParentObjectGuid).Object as IDeviceObject).DeviceInfo.Categories))
                        {                            
                            IConnector profibusConnector = ParameterHelper.GetConnector(metaObj.Object as IDeviceObject, 33);
                            IParameter paramInput = profibusConnector.HostParameterSet.GetParameter(0);
                            IParameter paramOutput = profibusConnector.HostParameterSet.GetParameter(65536);

                            // UpdateProfibusIOParameter returns a size that is added to the
                            // running totals. For example, slaves with 10 and 20 inputs give 30,
                            // which is then compared with the input limit.
                            AmountInputVariables += ProfibusReflections.ParamUtil.UpdateProfibusIOParameter(paramInput, profibusConnector);
                            AmountOutputVariables += ProfibusReflections.ParamUtil.UpdateProfibusIOParameter(paramOutput, profibusConnector);
                        }
                        else
                        {                     
                            IConnector profibusConnector = ParameterHelper.GetConnector(metaObj.Object as IDeviceObject, 36);
                            IParameter paramInput = profibusConnector.HostParameterSet.GetParameter(0);
                            IParameter paramOutput = profibusConnector.HostParameterSet.GetParameter(65536);

                            AmountInputVariables += ProfibusReflections.ParamUtil.UpdateProfibusIOParameter(paramInput, profibusConnector);
                            AmountOutputVariables += ProfibusReflections.ParamUtil.UpdateProfibusIOParameter(paramOutput, profibusConnector);
                        }
                    }

                    if (AmountInputVariables > PROFIBUSInputVariablesNumber)
                    {
                        NotifyError(deviceObject.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstrainstsVerifier_ExceededInputPROFIBUSLimimt, deviceObject.MetaObject.Name, AmountInputVariables, PROFIBUSInputVariablesNumber));
                    }

                    if (AmountOutputVariables > PROFIBUSOuputVariablesNumber)
                    {
                        NotifyError(deviceObject.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstrainstsVerifier_ExceededOutputPROFIBUSLimimt, deviceObject.MetaObject.Name, AmountOutputVariables, PROFIBUSOuputVariablesNumber));
                    }
                }
            }            
        }

        /// <summary>
        /// Compares the EtherCAT master's cycle time with the interval of its bus-cycle task. When
        /// the EtherCAT value is smaller than the task interval, an error names the task. The
        /// bus-cycle task information is refreshed before it is read.
        /// </summary>
        private void VerifyEtherCAT_CiclycTimeOfClockDistributedValue(int projectHandle)
        {
            IMetaObject etherCAT_MO = EthercatHelper.GetEthercatMO(EthercatHelper.GetConnecotrEtherCAT(projectHandle));
            IConnector etherCat = ParameterHelper.GetConnector(etherCAT_MO.Object as IDeviceObject, 64);
            IConnector2 etherCAT = etherCat as IConnector2;
            EthercatHelper.UpdateBusCycleTaskInformation(etherCAT);
            int cycleTimeEtherCAT = Convert.ToInt32(etherCat.HostParameterSet.GetParameter(805326848).Value, CultureInfo.InvariantCulture);

            IDriverInfo5 driverInfo5 = etherCAT.DriverInfo as IDriverInfo5;

            // With no bus-cycle task assigned there is nothing to compare against, so the check
            // ends.
            if (driverInfo5.BusCycleTaskGuid == Guid.Empty)
            {
                return;
            }

            IMetaObjectStub objectMS = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, driverInfo5.BusCycleTaskGuid);
            IMetaObject objectMO = objectMS.ToMetaObject(false);
            ITaskObject task = objectMO.Object as ITaskObject;

            double cycleTimeTask = 0;

            // For an "ms" unit, the EtherCAT value is reduced by 1000 with integer division, so
            // 2500 becomes 2. The task interval keeps only its digits, so "T#5ms" becomes 5, and 2
            // < 5 raises the error.
            if (task.IntervalUnit.Equals("ms"))
            {
                cycleTimeEtherCAT /= 1000;
                cycleTimeTask = Convert.ToInt32(String.Join(null, System.Text.RegularExpressions.Regex.Split(task.Interval, @"[^\d]")), CultureInfo.InvariantCulture);
            }
            else if (string.IsNullOrEmpty(task.IntervalUnit))
            {
                cycleTimeTask = CommonCode.ParseInterval(task.Interval);
            }
            else
            {
                // For any other unit, the digits are compared without scaling the EtherCAT value.
                cycleTimeTask = Convert.ToInt32(String.Join(null, System.Text.RegularExpressions.Regex.Split(task.Interval, @"[^\d]")), CultureInfo.InvariantCulture);
            }

            if (cycleTimeEtherCAT < cycleTimeTask)
            {
                NotifyError(etherCAT_MO.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstrainstsVerifier_CycleTimeEthercatError, task.Name));
            }
        }

        /// <summary>
        /// A redundant NX3030 project must use Oem.Profiles.RedundantProfile. Any other profile
        /// name is an error on the CPU. CPUs that are not NX3030 are not checked.
        /// </summary>
        private void VerifyProfileToRedundantProject(int projectHandle)
        {
            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            NX3030Data nx3030 = Configuration.FindDevice(cpu.MetaObject.ObjectGuid, projectHandle) as NX3030Data;
            if (nx3030 != null && nx3030.IsRedundant)
            {
                string profileName = ProjectInformation.GetProfile(projectHandle);
                if (!profileName.Equals(Oem.Profiles.RedundantProfile))
                {
                    NotifyError(cpu.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_NotSingleProfileInRedundantProject));
                }
            }
        }

        /// <summary>
        /// Flags an Ethernet connector of the CPU that holds a type-64 device together with
        /// anything else. The error is raised once for each type-64 child, so two such children
        /// give two errors.
        /// </summary>
        private void VerifyMoreDevicesWithEtherCat(int projectHandle)
        {
            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            foreach (var connector in EthernetHelper.EthernetConnectors(cpu))
            {
                foreach (var i in connector.MetaObject.SubObjectGuids)
                {
                    if ((SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, i).Object as IDeviceObject).DeviceIdentification.Type == 64 && connector.MetaObject.SubObjectGuids.Length > 1)
                    {
                        NotifyError(connector.MetaObject.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_EthercatAndMoreDevices));
                    }
                }
            }
        }

        /// <summary>
        /// Reports each CPU Ethernet connector that has teaming enabled and also holds EtherCAT.
        /// Connectors without the teaming parameter are skipped. The method returns false on every
        /// path.
        /// </summary>
        private bool VerifyExistsEthecatAndNICTeaming(int projectHandle)
        {
            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            foreach (var connector in EthernetHelper.EthernetConnectors(cpu))
            {
                IParameter8 teaming = ParameterHelper.GetConnectorParameter(6, connector);
                if (teaming != null)
                {
                    bool value = Convert.ToBoolean(teaming.Value);
                    if (EthercatHelper.VerifyEthercatExistsInConnector(connector.MetaObject) && value)
                    {
                        NotifyError(connector.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_EtherCATInvalidEthernetInterface);
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Sums the slaves under each type-64 device on the CPU's Ethernet connectors and returns
        /// the total. It raises an error wherever a master has more slaves than its first adapter
        /// allows. Objects are read from the primary project.
        /// </summary>
        private int VerifyNumberOfEthercatMasterSlaves(int projectHandle)
        {
            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            int numberSlaves = 0;

            foreach (var connector in EthernetHelper.EthernetConnectors(cpu))
            {
                foreach (var guid in SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, connector.MetaObject.ObjectGuid).SubObjectGuids)
                {
                    IMetaObject objectToCheck = SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, guid);
                   int objectToCheckType = (objectToCheck.Object as IDeviceObject).DeviceIdentification.Type;
                    if (objectToCheckType == 64)
                    {
                        IConnector etherCat = ParameterHelper.GetConnector(objectToCheck.Object as IDeviceObject, objectToCheckType);
                        int maxEtherCatSlaves = 0; 
                        // A master without adapters keeps a limit of 0, so any slave under it is
                        // reported.
                        if (etherCat.Adapters.Count > 0)
                        {
                            maxEtherCatSlaves = (etherCat.Adapters[0] as IVarAdapter).MaxDevices;
                        }
                        // The slave count is taken from the first device parent of the master
                        // object. It is added to the total even when it exceeds the limit.
                        int actualNumberOfEtherCatSlaves = EthercatHelper.GetNumberOfSlaves(EthercatHelper.GetFirstDeviceParent(objectToCheck.ObjectGuid));
                        if (actualNumberOfEtherCatSlaves > maxEtherCatSlaves)
                        {
                            NotifyError(objectToCheck.ObjectGuid, string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstrainstsVerifier_LimitsSlavesExceeded, maxEtherCatSlaves.ToString(CultureInfo.InvariantCulture)));
                        }
                        numberSlaves += actualNumberOfEtherCatSlaves;
                    }
                }
            }
            return numberSlaves;
        }
    }
}
