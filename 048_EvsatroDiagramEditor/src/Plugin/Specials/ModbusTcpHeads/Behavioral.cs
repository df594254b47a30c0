/*
 * Applies restrictions for projects whose primary project has a Modbus TCP head CPU. Everything
 * happens through handlers that OnAllSystemInstancesAvailable subscribes to object adding, device
 * login and logout, primary project switching, editor page appearance, and command visibility and
 * enabled queries. Each handler checks the current primary project when its event fires, so no
 * project state is cached. The same gateway base name links configuring a gateway before login
 * with removing it after logout or when a project is opened. The ShowHiddenMenusByModbusHead
 * option turns off the command hiding and the page setup suppression.
 */
namespace Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads
{
    using System;
    using System.Linq;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Online;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.DiagramEditor.Plugin.Gateway;
    using Evsatro.Devices;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    /// <summary>
    /// Restricts projects with a NX5110 Head with Modbus TCP: only IO modules may be added to the configuration,
    /// several commands are hidden and disabled and the gateway is configured on login.
    /// </summary>
    [TypeGuid("{29abce4e-016d-47a1-a661-498a45fd43d0}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads.Behavioral")]
    public class Behavioral : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Shared by ConfigureGateway and RemoveAllGatewayWithBaseName, so removal finds the
        /// gateways that login created under this name.
        /// </summary>
        private const string GatewayBaseName = "ModbusTcpHead-dcc4b167";

        /// <summary>
        /// Both query handlers test membership in this list with a linear Contains. The two
        /// simulation mode switches are listed here and also in SimulationCommands.
        /// </summary>
        private static readonly Guid[] CommandsToHideAndDisable = new[]
        {
            // Adding Objects to the project
            CodeBase.Guids.CommandGuids.AddDeviceCommandGuid, // e.g. "Real-time clock (RTC)"
            CodeBase.Guids.CommandGuids.AddObjectListCommandGuid, // e.g. "PLC-Logic" -> "Add Object..."

            // Simultation
            CodeBase.Guids.CommandGuids.StartActiveApplicationCommandGuid,
            CodeBase.Guids.CommandGuids.StartSelectedApplicationCommand,
            CodeBase.Guids.CommandGuids.StopActiveApplicationCommandGuid,
            CodeBase.Guids.CommandGuids.SwitchSimulationModeActiveApplicationCommandGuid,
            CodeBase.Guids.CommandGuids.SwitchSimulationModeSelectionCommandGuid,
            CodeBase.Guids.CommandGuids.ResetWarmActiveApplicationCommandGuid,
            CodeBase.Guids.CommandGuids.ResetColdActiveApplicationCommandGuid,

            // Print
            CodeBase.Guids.CommandGuids.PageSetupCommandGuid,
            CodeBase.Guids.CommandGuids.PrintCommandGuid,
            CodeBase.Guids.CommandGuids.PrintPreviewCommandGuid,
            CodeBase.Guids.CommandGuids.DocumentCommandGuid,

            // Import (to Folder or Project)
            ImportExport.Guids.CommandGuids.ImportMainMenuCommandGuid,
            ImportExport.Guids.CommandGuids.ImportContextMenuCommandGuid
        };

        /// <summary>
        /// Subset of CommandsToHideAndDisable that is exempt from hiding and disabling when the PLC
        /// device has a separate identification for simulation.
        /// </summary>
        private static readonly Guid[] SimulationCommands = new[]
        {
            CodeBase.Guids.CommandGuids.SwitchSimulationModeActiveApplicationCommandGuid,
            CodeBase.Guids.CommandGuids.SwitchSimulationModeSelectionCommandGuid 
        };

        /// <summary>
        /// Static, so it can be queried without an instance. It reads the primary project again on
        /// every get.
        /// </summary>
        public static bool HidePageSetupEditor
        {
            get
            {
                // With the option set, the editor is never hidden, whatever project is open.
                if (ConfigurationOptions.ShowHiddenMenusByModbusHead.Value)
                {
                    return false;
                }

                // Suppress/Hide the page setup editor for the NX5110 Head with Modbus TCP.
                var project = SystemInstances.Engine.Projects.PrimaryProject;
                // With no primary project open, the editor stays visible.
                if (project != null && Helper.HasModbusTcpHeadCpu(project.Handle))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Read on every access, so the handlers see the project that is primary when the event
        /// fires, not the one at subscription time.
        /// </summary>
        private IProject PrimaryProject => SystemInstances.Engine.Projects.PrimaryProject;

        /// <summary>
        /// Each call adds a new set of handlers, and none of them is ever unsubscribed here.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            SystemInstances.ObjectMgr.ObjectAdding += (s, e) =>
            {
                // This runs for objects added to any project. AllowOnlyIoModules checks the
                // event's own project handle, not the primary project.
                AllowOnlyIoModules(e);
            };

            SystemInstances.OnlineMgr.BeforeDeviceLogin += (s, e) =>
            {
                if (this.PrimaryProject != null && Helper.HasModbusTcpHeadCpu(this.PrimaryProject.Handle))
                {
                    // The gateway is configured for the device that is logging in, identified by
                    // e.ObjectGuid.
                    GatewayConfiguration.ConfigureGateway(e.ObjectGuid, GatewayBaseName);
                }
            };

            SystemInstances.OnlineMgr.AfterDeviceLogout += (s, e) =>
            {
                if (this.PrimaryProject != null && Helper.HasModbusTcpHeadCpu(this.PrimaryProject.Handle))
                {
                    // Removes every gateway carrying the base name, not only the one for the
                    // device that logged out.
                    GatewayConfiguration.RemoveAllGatewayWithBaseName(GatewayBaseName);
                }
            };

            SystemInstances.Engine.Projects.BeforePrimaryProjectSwitched += (oldProject, newProject) =>
            {
                // Cleanup runs only when a project is opened while none was primary. A switch
                // between two open projects does not trigger it.
                if (oldProject is null && newProject is not null)
                {
                    // remove leftover gateways in case the modbus project was closed by another application without firing the AfterDeviceLogout
                    GatewayConfiguration.RemoveAllGatewayWithBaseName(GatewayBaseName);
                }
            };

            // prevent Window PageIoConnectorCommunicationSettings from being shown
            MasterToolOEMCustomization.EditorPageAppearance += (s, e) =>
            {
                // Only senders that are meta object stubs are examined. Pages raised by other
                // senders keep their visibility.
                var metaObject = s as IMetaObjectStub;
                if (metaObject is not null)
                {
                    // Prevent the PageIoConnectorCommunicationSettings editor from being shown for the NX5110 Heads with ModbusTCP or Profibus,
                    // because these devices do not require any additional settings (e.g. selection of communication interfaces).
                    if (CodeBase.Extensions.MetaObjectStubExtension.IsDevice(metaObject, "160E A100") ||
                        CodeBase.Extensions.MetaObjectStubExtension.IsDevice(metaObject, "160E A101"))
                    {
                        // Only the page whose identifier is exactly "CommunicationPage" is
                        // affected on these two devices. All their other pages are left alone.
                        if (e.Page is IEditorPageAppearance editorPageAppearance &&
                            string.Equals(editorPageAppearance.PageIdentifier, "CommunicationPage"))
                        {
                            // Visibility follows the option directly, so the page is hidden while
                            // the option is false.
                            e.Visible = ConfigurationOptions.ShowPageModbusHeadCommunicationSettings.Value;
                        }
                    }
                }
            };

            ((ICommandManager11)SystemInstances.Engine.CommandManager).QueryCommandVisible += (s, e) =>
            {
                // With the option set, every command keeps its default visibility.
                if (ConfigurationOptions.ShowHiddenMenusByModbusHead.Value)
                {
                    return;
                }

                var primaryProject = this.PrimaryProject;
                if (primaryProject is not null && Helper.HasModbusTcpHeadCpu(primaryProject.Handle))
                {
                    if (CommandsToHideAndDisable.Contains(e.CommandGuid))
                    {
                        if (SimulationCommands.Contains(e.CommandGuid))
                        {
                            // Fetches the project's PLC device so its normal identification can be
                            // compared with its no-simulation identification.
                            var deviceToolCard = (IDeviceObject5)CoDeSysDeviceHelper.GetNextoPlcDevice(primaryProject.Handle, false);

                            // When the device has a distinct simulation identification, simulation
                            // commands stay visible; the enabled handler below leaves them enabled
                            // as well.
                            if (deviceToolCard.DeviceIdentification.Id != deviceToolCard.DeviceIdentificationNoSimulation.Id)
                            {
                                // Use Standard DeviceCommand
                                return;
                            }
                        }

                        // Reached for every listed command except a simulation switch whose device
                        // has distinct identifications. For example, PrintCommandGuid is always
                        // hidden, while a simulation switch is hidden only when both
                        // identification ids are equal.
                        e.SetWillBeHidden();
                    }
                }
            };

            ((ICommandManager11)SystemInstances.Engine.CommandManager).QueryCommandEnabled += (s, e) =>
            {
                // Uses the same gates as the visibility handler, so a command hidden there is also
                // disabled here and an exempted simulation command stays both visible and enabled.
                if (ConfigurationOptions.ShowHiddenMenusByModbusHead.Value)
                {
                    return;
                }

                var primaryProject = this.PrimaryProject;
                if (primaryProject is not null && Helper.HasModbusTcpHeadCpu(primaryProject.Handle))
                {
                    if (CommandsToHideAndDisable.Contains(e.CommandGuid))
                    {
                        // Simulation commands left visible as standard device commands stay enabled.
                        if (SimulationCommands.Contains(e.CommandGuid))
                        {
                            var deviceToolCard = (IDeviceObject5)CoDeSysDeviceHelper.GetNextoPlcDevice(primaryProject.Handle, false);
                            if (deviceToolCard.DeviceIdentification.Id != deviceToolCard.DeviceIdentificationNoSimulation.Id)
                            {
                                // Use Standard DeviceCommand
                                return;
                            }
                        }

                        // Disabling as well as hiding also blocks the command when it is invoked
                        // by a route other than a visible menu entry.
                        e.SetWillBeDisabled();
                    }
                }
            };
        }

        /// <summary>
        /// Allow only adding IO Modules to a Modbus TCP project.
        /// </summary>
        private static void AllowOnlyIoModules(ObjectAddingEventArgs e)
        {
            // All five conditions must hold for a cancel. For example, adding a non-IO device to a
            // Modbus TCP project from the normal editor is refused. The same add goes through
            // inside the wizard or while UpdateIoMappings is updating, and IO modules always pass.
            // The earlier "is IDeviceObject" check guarantees the later "as" cast is not null.
            if (Helper.HasModbusTcpHeadCpu(e.ProjectHandle) is true &&
                e.Object is IDeviceObject &&
                !BehavioralHooks.Singleton.IsWizard &&
                UpdateIoMappings.Instance.IsUpdating is false &&
                CoDeSysDeviceHelper.IsIoModule(e.Object as IDeviceObject) is false)
            {
                var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(e.ProjectHandle);
                // The refusal message names the project's CPU device. The cancel carries it inside
                // a BehavioralException.
                e.Cancel(new BehavioralException(string.Format(Strings.UpdateIoMappings_SupportOnlyIoModules, cpuDevice.DeviceInfo.Name)));
            }
        }

        /// <summary>
        /// Exists only to carry the message for ObjectAddingEventArgs.Cancel.
        /// </summary>
        private class BehavioralException : Exception
        {
            public BehavioralException(string message) : base(message)
            {
            }
        }
    }
}
