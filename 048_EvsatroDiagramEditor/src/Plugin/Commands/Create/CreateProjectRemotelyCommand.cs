/*
 * Runs project creation from batch arguments, choosing between a legacy four-argument path and the
 * full argument path, then post-processes the resulting primary project. After either path, the
 * first available device configuration of that project is saved and the compiler is updated, so
 * both steps depend on creation having left a primary project in the engine.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands.Create {
    using System;
    using System.Drawing;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using CodeBase.Guids;
    using CodeBase.Helper;
    using Evsatro.DiagramEditor.Plugin.CreateProject;
    using Evsatro.DiagramEditor.Plugin.CodesysComponents;
    using Evsatro.Devices;
    using Evsatro.Devices.DeviceData;
    using System.Windows.Forms;
    using CodeBase;
    using Microsoft.Win32.SafeHandles;
    using PiTuComponents;
    using System.Linq;
    using Evsatro.Utilities;

    [TypeGuidAttribute("{30D37A32-3641-4763-8A45-A08A2CBE3377}")]
    public class CreateProjectRemotelyCommand : IStandardCommand {
        /// <summary>
        /// Matched case-insensitively in ExecuteBatch, so "--forcelegacymethod" also selects the
        /// legacy path; the switch is then stripped before the positional arguments are read.
        /// </summary>
        public const string ForceLegacyMethodSwitch = "--ForceLegacyMethod";

        /// <summary>
        /// Replaced at the start of every ExecuteBatch call, so each run works on a new
        /// CreateProject rather than this initial instance or one from an earlier call.
        /// </summary>
        CreateProject createProject = new CreateProject();

        #region IStandardCommand Members

        public Guid Category {
            get { return CommandCategoryGuids.ProjectMenuCategoryGuid; }
        }

        public string Name {
            get { return "Create Project Remotely"; }
        }

        public string Description {
            get { return "Create Project Remotely"; }
        }

        public string ToolTipText {
            get { return ((ICommand)this).Name; }
        }

        public bool Enabled {
            get {
                return true;
            }
        }

        public string[] BatchCommand {
            get { return null; /*Sets the batch command. If it is not set (null), then the command cannot be used in the batch system.*/ }
        }

        public Icon SmallIcon {
            get { return null; }
        }

        public Icon LargeIcon {
            get { return ((ICommand)this).SmallIcon; }
        }

        public void AddedToUI() {
        }

        public void RemovedFromUI() {
        }

        public bool IsVisible(bool bContextMenu) {
            return true;
        }

        public string[] CreateBatchArguments() {
            // Returns a one-element array holding the literal text "arguments".
            var arguments = new string[] { "arguments" };
            return arguments;
        }

        public void ExecuteBatch(string[] arguments) {
            this.createProject = new CreateProject();
            // A null arguments array makes this LINQ call throw ArgumentNullException before any
            // project work starts.
            var forceLegacyMethod = arguments.Contains(CreateProjectRemotelyCommand.ForceLegacyMethodSwitch, StringComparer.OrdinalIgnoreCase);

            if (Evsatro.Utilities.ProductOEMCustomization.IsWelderaElectronics || forceLegacyMethod) {
                // The legacy path reads the first four arguments other than the switch by position,
                // so fewer than four throws IndexOutOfRangeException.
                var legacyArguments = arguments.Where(a => !string.Equals(a, CreateProjectRemotelyCommand.ForceLegacyMethodSwitch, StringComparison.OrdinalIgnoreCase)).ToArray();
                this.createProject.RunLegacy(legacyArguments[0], legacyArguments[1], legacyArguments[2], legacyArguments[3]);
            }
            else {
                // The full path receives the array unchanged, including the switch if it were
                // present (it cannot be here, since the switch forces the legacy branch).
                this.createProject.Run(arguments);
            }

            // If creation left no primary project, reading project.Handle on the next line throws
            // NullReferenceException.
            var project = SystemInstances.Engine.Projects.PrimaryProject;
            // First() throws InvalidOperationException when the project has no available
            // configuration; only that first one is saved.
            var deviceData = Configuration.GetAvailableConfigurations(project.Handle).First();
            deviceData.SaveToStream(null);

            CodesysHelper.UpdateCompiler(project);
        }

        #endregion
    }
}
