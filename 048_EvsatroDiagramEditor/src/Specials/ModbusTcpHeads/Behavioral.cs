/*
 * Restricts the editor while the project's PLC is a Modbus TCP head target working as a fieldbus
 * head, by subscribing handlers once all system instances are available. Each handler first asks
 * Helper whether that condition holds for the relevant project and does nothing otherwise. When it
 * holds, device additions are limited to IO modules. A gateway with a fixed base name is
 * configured before device login and removed after logout or on switching to such a project. The
 * communication page follows a configuration option, and a fixed set of commands is hidden and
 * disabled unless ShowHiddenMenusByModbusHead is on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;

using ImportExport.Guids;

using CodeBase;

using CodeObject;

using CommandsCommandGuids = CodeBase.Guids.CommandGuids;

namespace Evsatro.DiagramEditor.Specials.ModbusTcpHeads
{
    [TypeGuid("{29abce4e-016d-47a1-a661-498a45fd43d0}")]
    [SystemInterface("Evsatro.DiagramEditor.Specials.ModbusTcpHeads.Behavioral")]
    public class Behavioral : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Shared by the login handler, which configures a gateway under this base name, and the
        /// logout and project-switch handlers, which remove every gateway carrying it; the two
        /// sides only match because they use the same constant.
        /// </summary>
        private const string GatewayBaseName = "ModbusTcpHead-dcc4b167";

        /// <summary>
        /// Membership is only the first check in IsRemovableCommandWhenHasModbusHead, so a listed
        /// command stays available when the project lacks the head target or the override option is
        /// set; the HashSet keeps each query's lookup constant time.
        /// </summary>
        private static readonly HashSet<Guid> CommandsToHideAndDisable =
            new Guid[] {
                CommandsCommandGuids.AddDeviceCommandGuid,
                CommandsCommandGuids.AddObjectListCommandGuid,
                CommandsCommandGuids.StartActiveApplicationCommandGuid,
                CommandsCommandGuids.StartSelectedApplicationCommand,
                CommandsCommandGuids.StopActiveApplicationCommandGuid,
                CommandsCommandGuids.SwitchSimulationModeActiveApplicationCommandGuid,
                CommandsCommandGuids.SwitchSimulationModeSelectionCommandGuid,
                CommandsCommandGuids.ResetWarmActiveApplicationCommandGuid,
                CommandsCommandGuids.ResetColdActiveApplicationCommandGuid,
                CommandsCommandGuids.PageSetupCommandGuid,
                CommandsCommandGuids.PrintCommandGuid,
                CommandsCommandGuids.PrintPreviewCommandGuid,
                CommandsCommandGuids.DocumentCommandGuid,
                ImportExport.Guids.CommandGuids.ImportMainMenuCommandGuid,
                ImportExport.Guids.CommandGuids.ImportContextMenuCommandGuid,
                CommandsCommandGuids.ForceActiveApplicationCommand,
                CommandsCommandGuids.ForceSelectedApplicationCommand,
                CommandsCommandGuids.ForceValuesCommand,
                CommandsCommandGuids.UnforceActiveApplicationCommand,
                CommandsCommandGuids.UnforceSelectedApplicationCommand,
                CommandsCommandGuids.UnforceValuesCommand,
                CommandsCommandGuids.WriteActiveApplicationCommand,
                CommandsCommandGuids.WriteSelectedApplicationCommand,
                CommandsCommandGuids.WriteValuesCommand
            }.ToHashSet();

        /// <summary>
        /// Both entries also appear in CommandsToHideAndDisable; this array only marks which of
        /// them get the extra simulation check in IsHiddenAndDisabledCommand.
        /// </summary>
        private static readonly Guid[] SimulationCommands =
            new Guid[] {
                CommandsCommandGuids.SwitchSimulationModeActiveApplicationCommandGuid,
                CommandsCommandGuids.SwitchSimulationModeSelectionCommandGuid
            };

        /// <summary>
        /// True only when the primary project has the head target working as fieldbus head and
        /// ShowHiddenMenusByModbusHead is off, the same conditions
        /// IsRemovableCommandWhenHasModbusHead applies to commands.
        /// </summary>
        public static bool HidePageSetupEditor
        {
            get
            {
                if (!Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(AP.PrimaryProject))
                {
                    return false;
                }

                if (Evsatro.Utilities.ConfigurationOptions.ShowHiddenMenusByModbusHead.Value)
                {
                    return false;
                }

                return true;
            }
        }

        public void OnAllSystemInstancesAvailable()
        {
            AP.Deps.ObjectMgr.ObjectAdding += delegate (object s, ObjectAddingEventArgs e) {
                AllowOnlyIoModules(e);
            };
            AP.Deps.OnlineMgr.BeforeDeviceLogin += delegate (object s, OnlineCancelEventArgs e) {
                if (Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(AP.PrimaryProject))
                {
                    // Sets up a gateway for the device being logged into, named from the shared
                    // base name.
                    Evsatro.DiagramEditor.Gateway.GatewayConfiguration.ConfigureGateway(e.ObjectGuid, GatewayBaseName, null);
                }
            };
            AP.Deps.OnlineMgr.AfterDeviceLogout += delegate (object s, OnlineEventArgs e) {
                if (Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(AP.PrimaryProject))
                {
                    Evsatro.DiagramEditor.Gateway.GatewayConfiguration.RemoveAllGatewayWithBaseName(GatewayBaseName);
                }
            };
            // The condition is evaluated on the project being switched to, not the one being left.
            AP.Deps.Engine.Projects.BeforePrimaryProjectSwitched += delegate (IProject oldProject, IProject newProject) {
                if (Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(newProject))
                {
                    Evsatro.DiagramEditor.Gateway.GatewayConfiguration.RemoveAllGatewayWithBaseName(GatewayBaseName);
                }
            };
            AP.Deps.OEMCustomizationService.PageAppearenceEvent += delegate (object s, OEMCustomizations.PageAppearanceArgs e) {
                // The project handle comes from the sender cast to a meta object stub, not from
                // the primary project.
                if (Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead((s as IMetaObjectStub).ProjectHandle))
                {
                    IEditorPageAppearance pageAppearance = e.Page as IEditorPageAppearance;
                    // Only the page identified as "CommunicationPage" is affected; any other page,
                    // or one not implementing IEditorPageAppearance, keeps its visibility.
                    if (pageAppearance != null && pageAppearance.PageIdentifier == "CommunicationPage")
                    {
                        e.Visible = Evsatro.Utilities.ConfigurationOptions.ShowPageModbusHeadCommunicationSettings.Value;
                    }
                }
            };

            AP.CommandManager.QueryCommandVisible += delegate (object s, QueryCommandVisibleEventArgs e) {
                if (IsHiddenAndDisabledCommand(AP.PrimaryProject, e.CommandGuid))
                {
                    e.SetWillBeHidden();
                }
            };

            // Uses the same rule as visibility, so a command that is hidden is also refused if
            // invoked some other way, and a simulation command left visible stays enabled.
            AP.CommandManager.QueryCommandEnabled += delegate (object s, QueryCommandEnabledEventArgs e) {
                if (IsHiddenAndDisabledCommand(AP.PrimaryProject, e.CommandGuid))
                {
                    e.SetWillBeDisabled();
                }
            };
        }

        /// <summary>
        /// Cancels adding a device object that is not an IO module when the target project has the
        /// head target. Objects that are not devices, additions made while UpdateIoMappings is
        /// updating, IO modules, and additions whose parent yields no CPU device all go through;
        /// the cancel message names the CPU device found from the parent.
        /// </summary>
        private static void AllowOnlyIoModules(ObjectAddingEventArgs e)
        {
            if (   Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(e.ProjectHandle)
                && (e.Object is IDeviceObject)
                && !UpdateIoMappings.Instance.IsUpdating)
            {
                if (Evsatro.Devices.CoDeSysDeviceHelper.IsIoModule(e.Object as IDeviceObject))
                {
                    return;
                }

                IMetaObjectStub  parentStub = CodeObject.Stubber.ToStub(e.ProjectHandle, e.ParentObjectGuid);
                IMetaObjectStub  plcStub    = AP.NextoSystem.GetCpuDeviceFrom(parentStub);

                if (plcStub == null)
                {
                    return;
                }

                IDeviceObject plcObj = plcStub.To<IDeviceObject>(false);

                e.Cancel(new BehavioralException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Evsatro.Resources.Strings.UpdateIoMappings_SupportOnlyIoModules,
                        plcObj.DeviceInfo.Name)));
            }
        }

        /// <summary>
        /// Adds the simulation exception on top of IsRemovableCommandWhenHasModbusHead. Example:
        /// for SwitchSimulationModeSelection with the head target present and the option off,
        /// differing DeviceIdentification and DeviceIdentificationNoSimulation Ids give false and
        /// the command stays; equal Ids give true and it is hidden and disabled.
        /// </summary>
        private static bool IsHiddenAndDisabledCommand(IProject project, Guid commandGuid)
        {
            if (!IsRemovableCommandWhenHasModbusHead(project, commandGuid))
            {
                return false;
            }

            // For the simulation commands, differing identifications mean the device is
            // currently simulating, so the command stays visible and enabled.
            if (SimulationCommands.Contains(commandGuid))
            {
                IMetaObjectStub plc = CodeObject.Finder.GetActiveApplication(project);
                IDeviceObject5  dev = AP.NextoSystem.GetTargetDeviceFrom(plc).To<IDeviceObject5>(false);

                if (dev.DeviceIdentification.Id != dev.DeviceIdentificationNoSimulation.Id)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// All three gates must pass: the command is listed, the project has the head target
        /// working as fieldbus head, and the override option is off. The set lookup runs first, so
        /// unlisted commands never reach the device query.
        /// </summary>
        private static bool IsRemovableCommandWhenHasModbusHead(IProject project, Guid commandGuid)
        {
            if (!CommandsToHideAndDisable.Contains(commandGuid))
            {
                return false;
            }

            if (!Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(project))
            {
                return false;
            }

            if (Evsatro.Utilities.ConfigurationOptions.ShowHiddenMenusByModbusHead.Value)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Carries the formatted message passed to Cancel when a device addition that is not an IO
        /// module is refused.
        /// </summary>
        private class BehavioralException : Exception
        {
            public BehavioralException(string message)
            : base (message)
            { }
        }
    }
}
