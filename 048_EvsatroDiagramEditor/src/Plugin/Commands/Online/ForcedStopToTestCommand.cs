/*
 * Provides an online-menu command that logs in to the current application if needed, stops it and
 * then logs out. Its visibility and enabled state follow the engine's login command together with
 * the ShowMenuOnlineForcedStopToTest option. Enabled also requires a device recognised by
 * HasNextoPlcDevice. The login command is looked up lazily in IsVisible and cached in a field, so
 * IsVisible must run before Enabled is read.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands.Online {
    using System;
    using System.Drawing;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Online;
    using CodeBase.Guids;
    using PiTuComponents;
    using Evsatro.DiagramEditor.Plugin.CodesysComponents;
    using Evsatro.Devices;
    using Evsatro.Utilities;

    [_3S.ElreVia.Core.Components.TypeGuidAttribute("b8f26be3-1362-4ac6-b2e6-68ed7953835f")]
    public class ForcedStopToTestCommand : IStandardCommand {
        /// <summary>
        /// Null until IsVisible first runs; Enabled dereferences it without a check.
        /// </summary>
        private ICommand loginCommand;

        #region IStandardCommand Members

        public string[] BatchCommand {
            get { return null; }
        }

        public Guid Category {
            get { return CodesysGuids.OnlineMenuCategory; }
        }

        public string Description {
            get { return "Stops the application of the CPU."; }
        }

        public bool Enabled {
            get {
                var project = SystemInstances.Engine.Projects.PrimaryProject;
                if (project == null) {
                    return false;
                }

                if (!CoDeSysDeviceHelper.HasNextoPlcDevice(project.Handle)) {
                    return false;
                }
                // Both the login command's state and the configuration flag must be true.
                return this.loginCommand.Enabled && ConfigurationOptions.ShowMenuOnlineForcedStopToTest.Value;
            }
        }

        public Icon LargeIcon {
            get { return null; }
        }

        public string Name {
            get { return "Forced Stop To Test"; }
        }

        public Icon SmallIcon {
            get { return null; }
        }

        public string ToolTipText {
            // Returns this literal key text as the tooltip, not a looked-up resource string.
            get { return "ForcedStopToTest_ToolTipText"; }
        }

        public void AddedToUI() {
        }

        public void RemovedFromUI() {
        }

        public string[] CreateBatchArguments() {
            return new string[] { };
        }

        public void ExecuteBatch(string[] arguments) {
            var onlineApplicationCommunication = Communication.CommunicationServices.GetOnlineApplication();
            if (!onlineApplicationCommunication.IsLoggedIn) {
                onlineApplicationCommunication.Login(false);
            }

            // Throws DeviceNotConnectedException when the online device is missing or does not
            // implement IOnlineDevice10, which happens after any login attempt.
            if (!(onlineApplicationCommunication.OnlineDevice is IOnlineDevice10 onlineDevice)) {
                throw new _3S.ElreVia.Core.Online.DeviceNotConnectedException("Unable to obtain Online Device reference");
            }

            // Connects and disconnects at once, both keyed by this command instance as the owner.
            onlineDevice.SharedConnect(this);
            onlineDevice.SharedDisconnect(this);

            // Stop is sent only while still logged in, but Logout runs in either case.
            if (onlineApplicationCommunication.IsLoggedIn) {
                onlineApplicationCommunication.Stop();
            }
            onlineApplicationCommunication.Logout();
        }

        public bool IsVisible(bool bContextMenu) {
            // The lookup runs only while the field is null, so after a successful lookup every
            // later call reuses the cached command.
            this.loginCommand = this.loginCommand ?? SystemInstances.Engine.CommandManager.GetCommand(CommandGuids.LogOnCommandGuid);
            return this.loginCommand != null && this.loginCommand.IsVisible(bContextMenu) && ConfigurationOptions.ShowMenuOnlineForcedStopToTest.Value;
        }

        #endregion
    }
}
