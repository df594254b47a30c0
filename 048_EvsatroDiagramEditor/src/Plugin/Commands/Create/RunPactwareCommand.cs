/*
 * Starts the external PACTware frame application as a separate process from the tools menu, or
 * shows a message naming the path it looked for when that executable is missing. The path defaults
 * to a fixed location under Program Files and can be replaced through PactwareFullPath before the
 * command runs.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands.Create {
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using _3S.ElreVia.Core.Commands;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    [_3S.ElreVia.Core.Components.TypeGuidAttribute("{D8C6203D-BC2F-4729-86B8-36A1E6698363}")]
    public class RunPactwareCommand : IStandardCommand {
        /// <summary>
        /// The relative part begins with a backslash because the two pieces are joined with no
        /// separator. Example: "C:\Program Files" gives "C:\Program Files\PACTware
        /// Consortium\PACTware 5.0\PACTWAREFRAME.EXE".
        /// </summary>
        private string pactwareFullPath = string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"\PACTware Consortium\PACTware 5.0\PACTWAREFRAME.EXE");

        /// <summary>
        /// ExecuteBatch reads this property on each run, so a new value set here applies to the
        /// next launch.
        /// </summary>
        public string PactwareFullPath {
            get {
                return this.pactwareFullPath;
            }
            set {
                this.pactwareFullPath = value;
            }
        }

        #region IStandardCommand Members

        public string[] BatchCommand {
            get { return null; }
        }

        public Guid Category {
            get { return CodesysGuids.ToolsMenuCategory; }
        }

        public string Name {
            get { return Strings.RunPactwareCommand_Name; }
        }

        public string Description {
            get { return Strings.RunPactwareCommand_Description; }
        }

        public string ToolTipText {
            get { return ((ICommand)this).Name; }
        }

        public bool Enabled {
            get {
                // Requires an open primary project, although ExecuteBatch itself never reads the
                // project.
                if (_3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject is null)
                    return false;

                return true;
            }
        }

        public Icon LargeIcon {
            get { return null; }
        }

        public Icon SmallIcon {
            get { return null; }
        }

        public void AddedToUI() {
        }

        public void RemovedFromUI() {
        }

        public bool IsVisible(bool bContextMenu) {
            return !bContextMenu;
        }

        public string[] CreateBatchArguments() {
            return new string[] { };
        }

        public void ExecuteBatch(string[] arguments) {
            // File.Exists also returns false for a null or malformed path or one the process
            // cannot access, so all of these lead to the message branch.
            if (System.IO.File.Exists(this.PactwareFullPath)) {
                // Fire-and-forget: the returned Process is dropped and the command does not wait
                // for PACTware to exit.
                Process.Start(new ProcessStartInfo(this.PactwareFullPath));
            } else {
                // The checked path is formatted into the resource text, and the message box result
                // is discarded.
                _ = VeltebexMessageBox.ShowMessage(string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.RunPactwareCommand_PactwareNotFound, this.PactwareFullPath));
            }
        }

        #endregion
    }
}
