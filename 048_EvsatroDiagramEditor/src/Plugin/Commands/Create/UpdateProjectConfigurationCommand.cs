/*
 * Exposes a project-menu command that passes its batch arguments straight to
 * UpdateProjectConfiguration to change the open project's configuration. Enabled and IsVisible
 * both return true only while a primary project exists. Unlike the create command, it does no
 * saving or compiler update after the run.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands.Create {
    using System;
    using System.Drawing;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using CodeBase.Guids;
    using Evsatro.DiagramEditor.Plugin.CreateProject;
    using Evsatro.Devices.DeviceData;
    using _3S.ElreVia.Core.Components;
    using Evsatro.DiagramEditor.Plugin.CodesysComponents;
    using _3S.ElreVia.Utilities;
    using Evsatro.Resources;
    using Evsatro.Devices;

    [TypeGuidAttribute("{EC26AAF9-1A64-4D34-8E90-4EA779952C43}")]
    public class UpdateProjectConfigurationCommand : IStandardCommand {
        #region IStandardCommand Members

        public Guid Category {
            get { return CommandCategoryGuids.ProjectMenuCategoryGuid; }
        }

        public string Name {
            get { return "Update Project Configuration Remotely"; }
        }

        public string Description {
            get { return "Update Project Configuration Remotely"; }
        }

        public string ToolTipText {
            get { return ((ICommand)this).Name; }
        }

        public bool Enabled {
            get {
                // Same condition as IsVisible, so the command is either shown and enabled or
                // hidden.
                return _3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject != null;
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

        public bool IsVisible(bool bContextMenu) {
            return _3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject != null;
        }

        public void AddedToUI() {
        }

        public void RemovedFromUI() {
        }

        public void ExecuteBatch(string[] arguments) {
            // A new UpdateProjectConfiguration is created for every call, so no instance is kept
            // between runs.
            var updateProjectConfiguration = new UpdateProjectConfiguration();
            updateProjectConfiguration.Run(arguments);
        }

        public string[] CreateBatchArguments() {
            // Returns a one-element array holding the literal text "arguments".
            var arguments = new string[] { "arguments" };
            return arguments;
        }

        #endregion
    }
}
