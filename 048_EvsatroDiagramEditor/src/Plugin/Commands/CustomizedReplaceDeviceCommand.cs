/*
 * Overrides the replace-device command: it is hidden and disabled in menus, and a batch call runs
 * the original command only for the device that ProjectUpdate is currently updating. A call whose
 * single argument is '<interactive>' first opens the diagram editor for the first selected node
 * when needed.
 */
namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using Evsatro.Devices.ProjectUpdate;

    /// <summary>
    /// Overridden replace device command
    /// </summary>
    [TypeGuid("{b19bb6fb-9a64-403b-8504-e2c9a95de13a}")]
    public class CustomizedReplaceDeviceCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalReplaceDeviceCommandGuid = new Guid("{361c88a2-559e-4893-9fc5-c2fc635dcbc4}");

        /// <inheritdoc/>
        public override Guid OriginalCommandGuid
        {
            get { return OriginalReplaceDeviceCommandGuid; }
        }

        /// <inheritdoc/>
        public override bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        /// <inheritdoc/>
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        /// <inheritdoc/>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            Guid replaceDeviceGuid;
            if (arguments != null && arguments.Length == 1 && arguments[0] == "<interactive>")
            {
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                // The diagram editor is opened only when the primary project has at least one
                // selected node, using the first of them.
                if (project.SelectedSVNodes.Length != 0)
                {
                    Evsatro.Devices.CoDeSysDeviceHelper.OpenDiagramEditorIfNeeded(project.Handle, project.SelectedSVNodes[0].ObjectGuid);
                }
            }

            // The device GUID comes from index 4 when there are exactly five arguments and from
            // index 5 for any other count, so six arguments use the last one.
            replaceDeviceGuid = arguments.Length == 5 ? new Guid(arguments[4]) : new Guid(arguments[5]);
            // Any other GUID makes the call do nothing, and exceptions from the original command
            // are discarded, so the caller sees no failure.
            if (Evsatro.Devices.ProjectUpdate.ProjectUpdate.GuidInUpdating == replaceDeviceGuid)
            {
                try
                {
                    originalCommand.ExecuteBatch(arguments);
                }
                catch (Exception)
                {
                    // Do nothing
                }
            }
        }
    }
}
