/*
 * Hides and disables the reset origin device command when the first selected node of the primary
 * project has a Nexto PLC device. Otherwise, visibility and enablement come from the original
 * command. Execution is forwarded unchanged.
 */
using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices;
using CodeObject;

namespace Evsatro.DiagramEditor.Commands.Custom
{
    [TypeGuid("{dca02414-acf0-4e67-804a-36dbdfa90ea6}")]
    public class CustomizedResetOriginDeviceCommand : BaseOveriddenCommand
    {
        private static readonly Guid ResetOriginDeviceCommandGuid = CodeBase.Guids.CommandGuids.ResetOriginDeviceCommandGuid;

        public override Guid OriginalCommandGuid
        {
            get { return ResetOriginDeviceCommandGuid; }
        }

        public override bool GetEnabled(ICommand originalCommand)
        {
            return !IsNextoCpuSelected() && originalCommand.Enabled;
        }

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return !IsNextoCpuSelected() && originalCommand.IsVisible(isContextMenu);
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }

        /// <summary>
        /// Returns false when there is no primary project, when the selection is null or when it is
        /// empty, so the original command decides in those cases. With several nodes selected, only
        /// the first one is checked.
        /// </summary>
        private bool IsNextoCpuSelected()
        {
            var project = AP.PrimaryProject;
            if (project == null)
            {
                return false;
            }

            var selectedSVNodes = project.SelectedSVNodes;

            if (selectedSVNodes == null || selectedSVNodes.Length == 0)
            {
                return false;
            }

            if (NextoDeviceHelper.HasNextoPlcDevice(Stubber.ToStub(selectedSVNodes[0])))
            {
                return true;
            }

            return false;
        }
    }
}
