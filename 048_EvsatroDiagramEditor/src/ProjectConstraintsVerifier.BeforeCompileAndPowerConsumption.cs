/*
 * Runs project-wide constraint checks when objects change and before compilation, and reports the
 * results as errors or warnings. OnObjectModified keeps a CPU's first-slot parameter in line with
 * its rack slot, then revalidates the front diagram editor. OnBeforeCompile builds a new
 * VerifyContext for the application being compiled. HandleCompileEvent runs VerifyBeforeCompile
 * only when that context has both an application stub and a PLC identification.
 * VerifyBeforeCompile runs the pluggable project verifiers, the device-type verifications and a
 * fixed sequence of checks, and passes the NJ controller count from VerifyNJModules into the rack
 * current-consumption check.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using CodeBase;
using CodeBase.CommonInterfaces;
using CodeBase.Compiler.CompileHandling;
using CodeBase.Customization;
using CodeBase.Messages;
using CodeObject;
using Key;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Evsatro.DiagramEditor.Customizations.Messages;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.Verification;
using Evsatro.Forms;
using Evsatro.Resources;
using Evsatro.Utilities;
using Strings = Evsatro.Resources.Strings;
using DeviceHelper = Evsatro.Devices.Configurations.Helpers.DeviceHelper;

namespace Evsatro.DiagramEditor
{
    public partial class ProjectConstraintsVerifier : IVerifier, ISystemInstanceRequiresInitialization {

        /// <summary>
        /// Handles object modifications. It does nothing while a project update is running, so bulk
        /// updates do not trigger slot rewrites or revalidation for each object.
        /// </summary>
        private void OnObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.IsUpdating == false)
            {
                // FindDevice cast to CpuDataBase gives null for any object that is not a CPU, so
                // the slot sync below only runs for CPUs.
                CpuDataBase cpuDataBase = Configuration.FindDevice(e.ObjectGuid, e.ProjectHandle) as CpuDataBase;

                if (cpuDataBase != null)
                {
                    // The editor wraps the CPU's meta object. Any parameter change is written
                    // through it and committed by the Save call further down.
                    Editor editor = new Editor(cpuDataBase.MetaObject);

                    var firstSlotParameter = ParameterHelper.GetParameter(2147483764L, cpuDataBase.DeviceObject, cpuDataBase.CPUConnectorModuleType);

                    RackDataBase rackDataBase = cpuDataBase.Rack;
                    // A CPU in a rack without bus connectors gets "255" instead of its real slot.
                    // Otherwise the slot is written as invariant-culture text, e.g. slot 3 becomes
                    // "3". The value is a string because it is compared with the parameter's
                    // string value.
                    string rackSlotToString = (rackDataBase != null &&
                                                        rackDataBase.HasBusConnectors == false) ?
                                                        255.ToString(CultureInfo.InvariantCulture) :
                                                        cpuDataBase.RackSlot.ToString(CultureInfo.InvariantCulture);

                    // The parameter is written only when it exists and differs from the computed
                    // text, so unchanged CPUs keep their current value.
                    if (firstSlotParameter != null && firstSlotParameter.Value != rackSlotToString)
                    {
                        ParameterHelper.SetParameter(rackSlotToString, editor, firstSlotParameter);
                    }

                    // Save runs for every CPU found, even when no parameter was changed above.
                    editor.Save(true);
                }

                IMetaObject editedEditor = AP.Deps.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
                // Modifications to the redundancy configuration object stop here, so they never
                // reach the UI validation below.
                if (editedEditor != null && editedEditor.Name == RedundancyHelper.RedundancyConfigurationObjectName)
                {
                    return;
                }

                // Validation runs only when a UI exists. The front editor view is cast to
                // DiagramEditorWrapper, which gives null when another kind of editor is in front.
                // It is passed along with an Updated event for the modified object.
                if (!CoDeSysDeviceHelper.IsNoUI)
                {
                    DiagramEditorWrapper wrapper = AP.Deps.Engine.Frame.EditorViewInFront as DiagramEditorWrapper;
                    CommonEventsValidation(wrapper, new CommonObjectEventArgs(CommonEventType.Updated, e.ProjectHandle, e.ObjectGuid, null));
                }
            }
        }

        /// <summary>
        /// Each call adds one more DeviceUpdated subscription, so calling it twice would run
        /// OnDeviceUpdated twice per event.
        /// </summary>
        private void AttachToDeviceManager()
        {
            var devMgr = InstanceFactory.GetSystemInstance<IDeviceManager>();
            devMgr.DeviceUpdated += new DeviceEventHandler(OnDeviceUpdated);
        }

        /// <summary>
        /// Verifies the reference to in persistent var.
        /// </summary>
        private void VerifyReferenceToInPersistentVar()
        {
            // Works on the primary project's active application and uses its precompile context to
            // enumerate signatures.
            _3S.ElreVia.Core.IProject proj = AP.Deps.Engine.Projects.PrimaryProject;
            IPreCompileContext context = AP.Deps.LanguageModelMgr.GetPrecompileContext(proj.ActiveApplication);
            List<ISignature> signs = GetAllSigns(proj.Handle, context);
            foreach (ISignature sig in signs)
            {
                foreach (IVariable3 variable in sig.All)
                {
                    // Only variables that carry VAR_CONFIG and whose type class is a reference are
                    // reported. Each match adds its own error at the variable's source position,
                    // so three such variables in one POU give three messages.
                    if (variable.HasFlag(VarFlag.VAR_CONFIG) && variable.Type.Class == TypeClass.TYPE_REFERENCE)
                    {
                        string message = string.Format(CultureInfo.InvariantCulture,
                            Strings.ProjectConstraintsVerifier_CannotUseReferenceToPersistentVars);
                        CompilationMessageStore.AddMessageWithDetails(proj.Handle, sig.ObjectGuid
                            , _3S.ElreVia.Core.Messages.Severity.Error
                            , message
                            , variable.SourcePosition);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the signatures that still have an existing object in the project and whose POU
        /// type is a program, function block, function or method. Anything else is dropped, and the
        /// original order is kept.
        /// </summary>
        private static List<ISignature> GetAllSigns(int projectHandle, IPreCompileContext compileContext)
        {
            List<ISignature> signTasks = new List<ISignature>();
            foreach (var sig in compileContext.AllSignatures)
            {
                if (AP.Deps.ObjectMgr.ExistsObject(projectHandle, sig.ObjectGuid))
                {
                    bool isPouProgram = sig.POUType.Equals(Operator.POU_PROGRAM);
                    bool isPouFb = sig.POUType.Equals(Operator.POU_FUNCTION_BLOCK);
                    bool isPouFunction = sig.POUType.Equals(Operator.POU_FUNCTION) || sig.POUType.Equals(Operator.POU_METHOD);
                    if (isPouProgram || isPouFb || isPouFunction)
                    {
                        signTasks.Add(sig);
                    }
                }
            }
            return signTasks;
        }

        /// <summary>
        /// Both guards read the shared Context. When either value is missing, the given action is
        /// skipped silently and no message is produced.
        /// </summary>
        private void HandleCompileEvent(_3S.ElreVia.Core.IProject project, Action<_3S.ElreVia.Core.IProject> execute)
        {
            if (Context.ApplicationStub == null) { return; }
            if (Context.NextoPlcIdentification == null) { return; }
            execute(project);
        }

        /// <summary>
        /// Context is replaced before the guard, so every compile starts from the current
        /// application and editors, even if verification is then skipped.
        /// </summary>
        private void OnBeforeCompile(object sender, IExtendedCompileEventArgs e)
        {
            _3S.ElreVia.Core.IProject project = AP.PrimaryProject;
            IMetaObjectStub appStub = CodeObject.Stubber.ToStub(project, e.ApplicationGuid);
            Context = new VerifyContext(appStub, e.Editors);

            HandleCompileEvent(project, VerifyBeforeCompile);
        }

        private void VerifyBeforeCompile(_3S.ElreVia.Core.IProject project)
        {
            BehavioralHooks.VerifyBeforeCompile(Context);

            // The project verifiers are created again on every compile and kept in a field.
            this.projectVerifiers = AP.Deps.CreateProjectVerifiers().ToArray();

            // When VerifyPrimaryRedundantCpu returns true, the method stops here. Every later
            // check, including the project verifiers just created, is skipped for this compile.
            if (VerifyPrimaryRedundantCpu(project.Handle))
            {
                return;
            }

            foreach (var projectVerifier in this.projectVerifiers)
            {
                projectVerifier.VerifyBeforeCompile(this);
            }

            BusExpansionCablesAutoConnection.Instance.RunAutoConnection();

            // Any non-release build stage adds a warning on Guid.Empty, so it is not attached to
            // any project object.
            if (SoftwareInformation.CurrentVersion.Stage != DevelopmentStage.Release)
            {
                string message = string.Format(CultureInfo.InvariantCulture, Oem.GetString("ProjectConstraintsVerifier_VersionWarning"), DevelopmentStageToString.ToString(SoftwareInformation.CurrentVersion.Stage), ProductOEMCustomization.Name);
                this.NotifyWarning(Guid.Empty, message);
            }

            ProjectProfileVerifier.Verify(this);


            #region Verifications -> Behavior by device type
            // Only devices implementing IVerifiableOnCompilation are returned, which makes the
            // cast safe to rely on. Each device runs its own check with false as the second
            // argument.
            foreach (var deviceVerification in GetVerifiableDevices(project.Handle, typeof(IVerifiableOnCompilation), null))
            {
                ((IVerifiableOnCompilation)deviceVerification).Verify(this, false);
            }
            #endregion

            VerifyIOModulesInterruptSources();

            VerifyProfibusIONumber(project.Handle);

            VerifyRedundancyEthernet(project.Handle);

            VerifyEthernetDhcpSettings(project.Handle);
            
            VerifyEthernetSubModules(project.Handle);

            VerifyDiagVariableOverlap(project.Handle);

            VerifyIpsSNTP(Context.ApplicationStub);

            VerifyDuplicateSlaveAddress(project.Handle);

            VerifyIfNX3003HasOnlyIOModules(project.Handle);

            // This option turns off the disconnected-module check. All other checks in the
            // sequence are unconditional.
            if (!ConfigurationOptions.NotVerifyDisconnectedModules.Value)
            {
                VerifyNotConnectedModules(project.Handle);
            }

            VerifyModulesInIncorrectRack(project.Handle);

            VerifyDependencies(project.Handle);

            VerifyNumberOfInstances(Context.ApplicationStub);

            VerifyRecipeManager(project.Handle);

            VerifyNumberOfCentralControls(Context.ApplicationStub);

            VerifyNumberOfIec61850Servers(project.Handle);

            VerifyProfibusSlaveConsumptionAndRackSlotsOverflow();

            VerifyPontoRules(project.Handle);

            EthernetHelper.ValidateEthernetConnectors(Context.ApplicationStub, this);

            MappingPointsVerifier.PerformMappingPointsVerifications(this);

            VerifyEtherNetIPProtocol(Context.ApplicationStub);

            VerifyProfinetProtocol(Context.ApplicationStub);

            VerifyEthernetDevice(Context.ApplicationStub);

            VerifySimultaneousDevicesUnderSameNetFrom(Context.ApplicationStub);

            VerifyReferenceToInPersistentVar();

            VerifyProtocolsOnRedundantPlcs();

            VerifyStopResetBehaviourSetting();
            #region Ethercat Section
            // EtherCAT checks run only when the application has an EtherCAT master. The slave
            // cycle-time check also needs a slave count above zero from
            // VerifyNumberOfEthercatMasterSlaves.
            if (EthercatHelper.HasEthercatMaster(Context.ApplicationStub))
            {
                VerifyEtherCAT_CiclycTimeOfClockDistributedValue(Context.ApplicationStub);

                VerifyMoreDevicesWithEtherCat(project.Handle);

                if (VerifyNumberOfEthercatMasterSlaves(project.Handle) > 0)
                { VerifyCycleTimeInSlaveEthercat(project.Handle); }

                VerifyExistsEthecatAndNICTeaming(project.Handle);
            }
    
            #endregion

            // VerifyNJModules reports its own errors and returns the NJ controller count. That
            // count decides whether a consumption overflow becomes a warning with a prompt or an
            // error.
            int numberNJ = VerifyNJModules(Context.ApplicationStub);

            VerifyMaxCurrentConsumptionOfUCP(project.Handle, numberNJ);
        }

        /// <summary>
        /// Applies only when the PLC device is an NX5001. Any stop/reset behaviour other than
        /// KeepCurrentValues gives an error on that PLC.
        /// </summary>
        private void VerifyStopResetBehaviourSetting()
        {
            var nextoPlcStub = Context.GetNextoPlcDeviceStub();
            if (nextoPlcStub == null)
                return;

            if (!((DeviceLook)NextoModule.NX5001).HasDevice(nextoPlcStub))
                return;

            var cpuDevice = nextoPlcStub.To<IDeviceObject2>(false);
            var currentBehaviour = (cpuDevice.DriverInfo as IDriverInfo4).StopResetBehaviourSetting;
            if(currentBehaviour != StopResetBehaviour.KeepCurrentValues)
                NotifyError(nextoPlcStub.ObjectGuid, Strings.ProjectConstraintsVerifier_MustKeepCurrentValuesForNX5001);

        }


        /// <summary>
        /// Skipped when the NotVerifyIfNX3003HasOnlyIOModules option is set, or when the CPU is not
        /// an NX3003 or has no rack.
        /// </summary>
        private void VerifyIfNX3003HasOnlyIOModules(int projectHandle)
        {
            if (ConfigurationOptions.NotVerifyIfNX3003HasOnlyIOModules.Value)
                return;
            var deviceNX3003Data = Configuration.FindDevice(CoDeSysDeviceHelper.GetCpuDevice(projectHandle)?.MetaObject) as Evsatro.Devices.DeviceData.Modules.NX3003Data;
            if (deviceNX3003Data == null)
                return;

            if (deviceNX3003Data.Rack == null)
                return;

            // Distinct ensures a device in the rack list is reported at most once. Empty entries
            // and the PLC itself are excluded from the I/O-module test.
            var CPUDevicesGuids = deviceNX3003Data.Rack.GetDeviceList().Distinct();
            Guid PLCGuid = deviceNX3003Data.MetaObject.ObjectGuid;

            foreach (Guid deviceGuid in CPUDevicesGuids)
            {
                if (deviceGuid != Guid.Empty && deviceGuid != PLCGuid)
                {
                    IDeviceObject deviceAdded = CoDeSysDeviceHelper.GetDevice(projectHandle, deviceGuid);
                    if (!CoDeSysDeviceHelper.IsIoModule(deviceAdded))
                        NotifyError(deviceGuid, Strings.ProjectConstraintsVerifier_DeviceDoesntSupportDevice, deviceNX3003Data.DeviceName, deviceAdded.DeviceInfo.Name);
                }
            }
        }

        /// <summary>
        /// Compares a CPU rack's current draw with its connector limits, for NX3004, NX3005, NX3008
        /// and NX5100 CPUs only. Both limit parameters are read from connector id 1. Nothing is
        /// checked unless both parameters exist.
        /// </summary>
        private void VerifyMaxCurrentConsumptionOfUCP(int projectHandle, int numberNJ)
        {
            var deviceObject = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            if (deviceObject != null)
            {
                var deviceData = Configuration.FindDevice(deviceObject.MetaObject.ObjectGuid, projectHandle);
                if (deviceData != null)
                {
                    bool isNX3004Rack = deviceData as Evsatro.Devices.DeviceData.Modules.NX3004Data != null;
                    bool isNX3005Rack = deviceData as Evsatro.Devices.DeviceData.Modules.NX3005Data != null;
                    bool isNX3008Rack = deviceData as Evsatro.Devices.DeviceData.Modules.NX3008Data != null;
                    bool isNX5100Rack = deviceData as Evsatro.Devices.DeviceData.Modules.NX5100Data != null;

                    if (isNX3004Rack || isNX3005Rack || isNX3008Rack || isNX5100Rack)
                    {
                        var interfaceConnectorDeviceObject = deviceObject.Connectors as IConnectorCollection2;
                        var connector = interfaceConnectorDeviceObject.GetById(1);

                        var maxConsuptionParameter = ParameterHelper.GetConnectorParameter(2231369742L, connector);
                        var nominalcurrentParameter = ParameterHelper.GetConnectorParameter(2231369728L, connector);

                        if (maxConsuptionParameter != null && nominalcurrentParameter != null)
                        {
                            int maxConsumptionValue = 0;
                            // Both integer reads start from 0 and use the same ParameterHelper
                            // call pattern, with 0 passed as the second argument.
                            maxConsumptionValue = ParameterHelper.GetIntegerValue(maxConsuptionParameter, maxConsumptionValue);

                            int eneryComm = 0;
                            eneryComm = ParameterHelper.GetIntegerValue(nominalcurrentParameter, eneryComm);

                            CpuDataBase cpu = deviceData as CpuDataBase;
                            RackDataBase rack = cpu.Rack;
                            int rackNumber = cpu.RackNum;

                            // Racks with a connected NX8000 power supply are not checked at all.
                            if (rack != null && !rack.HasConnectedNX8000PowerSupply)
                            {
                                // The module list's consumption is added to the rack's own
                                // consumption, and the sum is negated before comparison with the
                                // limits. For example, modules at -800 plus a rack at -200 give
                                // 1000.
                                var currentConsumptionValue = (DeviceHelper.GetConsumptionOfModulesList(rack.GetDeviceList(), deviceData.Configuration) + rack.CurrentConsumption) * -1;

                                // Only the band above the maximum but no higher than the nominal
                                // value is handled here. With max 1000 and nominal 1500, a value
                                // of 1200 enters, while 1600 skips this block. The NX8000 block
                                // below can still fire in that case.
                                if (currentConsumptionValue > maxConsumptionValue && currentConsumptionValue <= eneryComm)
                                {
                                    // With NJ controllers present, the user sees a modal prompt
                                    // and a warning is recorded. Without them, the same overflow
                                    // is an error.
                                    if (numberNJ > 0)
                                    {
                                        PromptBox prompt = new PromptBox
                                        {
                                            Text = Strings.CustomizedLoginActiveApplicationCommand_DontShowAgainTitle,
                                            lbMessage =
                                            {
                                                Text = string.Format(
                                                    CultureInfo.InvariantCulture,
                                                    Strings.ProjectConstraintsVerifier_MaxConsumptionExceededOfUCPCapacity,
                                                    string.Format(CultureInfo.InvariantCulture, "Rack {0}", rackNumber),
                                                    currentConsumptionValue,
                                                    maxConsumptionValue)
                                            }
                                        };

                                        prompt.dontShowAgainCheckBoxCurrentConsumption.Text =
                                            Strings.CustomizedLoginActiveApplicationCommand_DontShowAgainCB;
                                        // The checkbox starts from the stored don't-show-again
                                        // flag, and the user's choice is written back after the
                                        // dialog closes.
                                        prompt.DontShowAgainCheckBoxCurrentConsumption =
                                            DontShowAgainMessage.DoNotShowAgainMessageCurrentConsumptionCB;
                                        prompt.ShowDialog();
                                        DontShowAgainMessage.DoNotShowAgainMessageCurrentConsumptionCB =
                                            prompt.DontShowAgainCheckBoxCurrentConsumption;

                                        NotifyWarning(deviceData.MetaObject.ObjectGuid, string.Format(
                                            CultureInfo.InvariantCulture,
                                            Strings.ProjectConstraintsVerifier_MaxConsumptionExceededOfUCPCapacity,
                                            string.Format(CultureInfo.InvariantCulture, "Rack {0}", rackNumber),
                                            currentConsumptionValue,
                                            maxConsumptionValue));
                                    }
                                    else
                                    {
                                        NotifyError(deviceData.MetaObject.ObjectGuid, string.Format(
                                            CultureInfo.InvariantCulture,
                                            Strings.RackDataBase_ConsumptionOverflow,
                                            string.Format(CultureInfo.InvariantCulture, "Rack {0}", rackNumber),
                                            currentConsumptionValue,
                                            maxConsumptionValue));
                                    }
                                }

                                // This check is independent of the nominal band above, and fires
                                // for any value above the maximum when the CPU supports NX8000.
                                // Under those conditions one compile can produce both messages.
                                if (cpu.SupportNX8000 && currentConsumptionValue > maxConsumptionValue)
                                {
                                    var messageExtraPowerSupply = CreateMessageWarningExtraPowerSupply(
                                                rackNumber,
                                                currentConsumptionValue,
                                                maxConsumptionValue);

                                    // The prompt is shown only while no stored key exists for
                                    // CurrentConsumptionSubKey. The warning below is recorded
                                    // every time.
                                    if (!DontShowAgainMessageService.HasMessageKey(CurrentConsumptionSubKey))
                                    {
                                        DontShowAgainMessageService.ExecutePrompt(CurrentConsumptionSubKey, messageExtraPowerSupply, SystemIcons.Warning, OptionalButton.OK);
                                    }

                                    NotifyWarning(deviceData.MetaObject.ObjectGuid, messageExtraPowerSupply);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one message from four resource parts: the formatted rack and values line, a blank
        /// line, two step lines, another blank line and the closing part.
        /// </summary>
        private string CreateMessageWarningExtraPowerSupply(int rackNumber, int currentConsumptionValue, int maxValueConsumption)
        {
            string firstPart = string.Format(
                CultureInfo.InvariantCulture,
                Strings.ProjectConstraintsVerifier_MaxConsumptionExceededOfUCPNX3008Capacity_Part1,
                string.Format("Rack {0}", rackNumber),
                currentConsumptionValue,
                maxValueConsumption);

            string thirdPart = Strings.ProjectConstraintsVerifier_MaxConsumptionExceededOfUCPNX3008Capacity_Part3;
            string secondPart_Step1 = Strings.ProjectConstraintsVerifier_MaxConsumptionExceededOfUCPNX3008Capacity_Part2_Step1;
            string secondPart_Step2 = Strings.ProjectConstraintsVerifier_MaxConsumptionExceededOfUCPNX3008Capacity_Part2_Step2;

            return firstPart + "\n\n" + secondPart_Step1 + "\n" +
                secondPart_Step2 + "\n\n" + thirdPart;
        }

        /// <summary>
        /// Looks only at racks whose rack device is in the Nexto family. Of the modules that match
        /// category 41000, Jet-family ones are counted as NJ controllers and all others as ordinary
        /// modules.
        /// </summary>
        private int VerifyNJModules(IMetaObjectStub appStub)
        {
            int numberJet = 0;
            int numberModules = 0;

            foreach (var module in Configuration.GetDevicesDataFrom<RackDataBase>(appStub)
                                                .Select(rackData => new
                                                {
                                                    rackData,
                                                    rackBase = DeviceBuilder.Find<RackBase>(rackData),
                                                })
                                                .Where(a => a.rackBase.Family == DeviceCategories.NextoFamilyId)
                                                .Select(a => a.rackData)
                                                .SelectMany(rackData => rackData.GetModules(), (rackData, moduleData) => new
                                                {
                                                    rackData,
                                                    moduleData
                                                })
                                                .Select(a => new
                                                {
                                                    a,
                                                    moduleBase = DeviceBuilder.Find<ModuleBase>(a.moduleData)
                                                })
                                                .Where(a => a.moduleBase.GetIsCategory(41000))
                                                .Select(a => a.moduleBase))
            {
                if (module.Family == DeviceCategories.JetFamilyId) // Controlador NJ
                {
                    numberJet++;
                }
                else
                {
                    numberModules++;
                }
            }

            // Both errors need at least one NJ controller. Each can be unlocked by its own
            // configuration option, and both are reported on Guid.Empty.
            if (numberJet > 0)
            {
                if (RedundancyHelper.IsClusterRedundantEnabledFrom(appStub) && !ConfigurationOptions.UnlockNJHalfcluster.Value)
                {
                    NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_NJHalfCluster);
                }

                if (numberModules > 0 && !ConfigurationOptions.UnlockNJModules.Value)
                {
                    NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_NJIncompatibles);
                }
            }

            // Returns only the NJ count. VerifyMaxCurrentConsumptionOfUCP uses it to choose
            // between warning and error.
            return numberJet;
        }
    }
}
