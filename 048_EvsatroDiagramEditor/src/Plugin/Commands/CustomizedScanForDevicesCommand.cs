/*
 * Replaces the platform's scan-for-devices command with one whose visibility and enablement depend
 * on a configuration option and on the single selected device. When the active application is
 * logged in, it first reads a diagnostics running flag for the selected node. If that flag is true
 * and the user confirms, it writes the restart and stop-bus flags, runs the original scan, then
 * clears the stop-bus flag and writes again. Otherwise it runs the original scan directly, after
 * reselecting only the active node so that the original command sees exactly one selection.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Online;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    /// <summary>
    /// Class CustomizedScanForDevicesCommand.
    /// Implements the <see cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    /// </summary>
    /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    [TypeGuid("{4bb59652-61be-45b9-b0cf-77da5247a1c2}")]
    public class CustomizedScanForDevicesCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The dot.
        /// </summary>
        private const string Dot = ".";

        /// <summary>
        /// The running path
        /// </summary>
        private const string RunningPath = "tDiag.bRunning";

        /// <summary>
        /// The restart path
        /// </summary>
        private const string RestartPath = "tCommand.bRestart";

        /// <summary>
        /// The stop bus path
        /// </summary>
        private const string StopBusPath = "tCommand.bStopBus";

        /// <inheritdoc/>
        public override Guid OriginalCommandGuid => CodeBase.Guids.CommandGuids.ScanForDevicesCommandGuid;

        /// <inheritdoc/>
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            // With the option off the command is always shown; with it on, the original command
            // decides.
            return !ConfigurationOptions.ShowContextScanForDevices.Value || originalCommand.IsVisible(isContextMenu);
        }

        /// <inheritdoc/>
        public override bool GetEnabled(ICommand originalCommand)
        {
            // With the option on the original command's state is used; with it off, the selected
            // device decides.
            if (ConfigurationOptions.ShowContextScanForDevices.Value)
            {
                return originalCommand.Enabled;
            }

            return IsScanDeviceMenuEnable(SystemInstances.Engine.Projects.PrimaryProject);
        }

        /// <inheritdoc/>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // Every variable path is built from the selected node's name, e.g. a node named "Bus1"
            // gives "Diagnostics.DG_Bus1.tDiag.bRunning", "Diagnostics.DG_Bus1.tCommand.bRestart"
            // and "Diagnostics.DG_Bus1.tCommand.bStopBus".
            var project = SystemInstances.Engine.Projects.PrimaryProject;
            var languageModelManager = SystemInstances.LanguageModelMgr;
            var onlineManager = SystemInstances.OnlineMgr;
            var onlineApplication = onlineManager.GetApplication(project.ActiveApplication);
            ISVNode activeNode = SelectedSVNode as ISVNode;
            var ethercatEnabled = false;
            var ethernetInstanceName = string.Format(CultureInfo.InvariantCulture, "DG_{0}", activeNode.Name);
            var nameSpacePath = "Diagnostics." + ethernetInstanceName;
            var fullRunningPath = nameSpacePath + Dot + RunningPath;
            var fullRestartPath = nameSpacePath + Dot + RestartPath;
            var fullStopBusPath = nameSpacePath + Dot + StopBusPath;

            // Values can only be read while logged in; otherwise ethercatEnabled stays false and
            // the plain scan below runs.
            if (onlineApplication.IsLoggedIn)
            {
                var runningVarRef = languageModelManager.GetVarReference(project.ActiveApplication, fullRunningPath);
                var watch = onlineManager.CreateWatch(runningVarRef);
                // Pumps the message queue 20 times with a 20 ms sleep each, about 400 ms in total,
                // so the watch can receive a value while the UI stays responsive.
                var i = 0;
                while (i < 20)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                    i++;
                }

                // Only an Ok state holding a bool counts; any other state or type leaves the flag
                // false.
                if (watch.State == VarRefState.Ok && watch.Value.GetType() == typeof(bool))
                {
                    ethercatEnabled = (bool)watch.Value;
                }

                watch.Release();
                var formatProvider = CultureInfo.InvariantCulture;
                var message = string.Format(formatProvider, Strings.CustomizedScanForDevicesCommand_StopEthercat);
                // The question is shown only when the flag is true. If the user cancels, nothing
                // is written, and because ethercatEnabled is still true the final block is skipped
                // as well, so no scan runs.
                if (ethercatEnabled &&
                    VeltebexMessageBox.ShowQuestion(message, MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    var errorVarRef = languageModelManager.GetVarReference(project.ActiveApplication, fullRestartPath);
                    var stopBusVarRef = languageModelManager.GetVarReference(project.ActiveApplication, fullStopBusPath);
                    var errorWatch = onlineManager.CreateWatch(errorVarRef);
                    var stopBusWatch = onlineManager.CreateWatch(stopBusVarRef);
                    // These prepared values are sent to the controller by the write-values command
                    // executed just below.
                    errorWatch.PreparedValue = true;
                    stopBusWatch.PreparedValue = true;
                    var writeValue = SystemInstances.Engine.CommandManager.GetCommand(CodeBase.Guids.CommandGuids.WriteValuesCommand);
                    writeValue.ExecuteBatch(new string[0]);

                    // Clears the current selection and selects only the active node before the
                    // original scan runs.
                    project.DeselectSVNodes(SelectedSVNodes);
                    project.SelectSVNode(activeNode, true);
                    originalCommand.ExecuteBatch(arguments);

                    // A fresh stop-bus watch is created after the scan and given the same 400 ms
                    // wait before it is read.
                    stopBusWatch = onlineManager.CreateWatch(stopBusVarRef);
                    i = 0;
                    while (i < 20)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                        i++;
                    }

                    // The stop-bus flag is prepared as false only when the watch returns a
                    // readable bool; the second write then sends it.
                    if (stopBusWatch.State == VarRefState.Ok && stopBusWatch.Value.GetType() == typeof(bool))
                    {
                        stopBusWatch.PreparedValue = false;
                    }

                    writeValue.ExecuteBatch(new string[0]);
                    stopBusWatch.Release();
                }
            }

            // Reached when not logged in, when the running flag was false, or when it could not be
            // read.
            if (!ethercatEnabled)
            {
                project.DeselectSVNodes(SelectedSVNodes);
                project.SelectSVNode(activeNode, true);

                originalCommand.ExecuteBatch(arguments);
            }
        }

        /// <summary>
        /// Determines whether [is scan device menu enable].
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns><c>true</c> if [is scan device menu enable] [the specified project]; otherwise, <c>false</c>.</returns>
        private static bool IsScanDeviceMenuEnable(IProject project)
        {
            // Requires exactly one non-null selected node whose stub's object type is a device
            // object.
            if (project != null)
            {
                if (project.SelectedSVNodes != null && project.SelectedSVNodes.Length == 1 &&
                     project.SelectedSVNodes[0] != null)
                {
                    ISVNode svNode = project.SelectedSVNodes[0];
                    IMetaObject metaObject =
                        SystemInstances.ObjectMgr.GetObjectToRead(svNode.ProjectHandle, svNode.ObjectGuid);
                    IMetaObjectStub stub =
                        SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, metaObject.ObjectGuid);
                    if (typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType))
                    {
                        IDeviceIdentification value = null;
                        // If several device properties exist, the last one found supplies the
                        // identification.
                        foreach (IObjectProperty property in stub.Properties)
                        {
                            IDeviceProperty deviceProperty = property as IDeviceProperty;
                            if (deviceProperty != null)
                            {
                                value = deviceProperty.DeviceIdentification;
                            }
                        }

                        // A device of type 64 enables the command without further checks.
                        if (value != null && value.Type == 64)
                        {
                            return true;
                        }

                        // For type 32, the first connector's parameter decides: a value of "1"
                        // disables the command, and any other value or a missing parameter enables
                        // it.
                        if (value != null && value.Type == 32)
                        {
                            IMetaObject objectToRead = SystemInstances.ObjectMgr.GetObjectToRead(stub.ProjectHandle, stub.ObjectGuid);
                            if (objectToRead.Object != null)
                            {
                                IDeviceObject device = objectToRead.Object as IDeviceObject;
                                if (device.Connectors[0] != null)
                                {
                                    IParameter parameter = ParameterHelper.GetConnectorParameter(2147483658L, device.Connectors[0]);
                                    if (parameter != null && parameter.Value == "1")
                                    {
                                        return false;
                                    }
                                    else
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // All remaining cases give false, including a null project, zero or several selected
            // nodes, non-device objects, other device types, and a type 32 device whose object or
            // first connector is null.
            return false;
        }
    }
}
