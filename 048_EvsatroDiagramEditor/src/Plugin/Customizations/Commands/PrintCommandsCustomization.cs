/*
 * Disables print and print preview while a primary project is open and the active editor's object
 * has a parent device. Once all system instances exist, a handler on the command manager's enabled
 * query runs a static check for each command.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using CodeBase.Guids;
using Evsatro.Devices;
using System;
using System.Linq;

namespace Evsatro.DiagramEditor.Plugin.Customizations.Commands
{
	[TypeGuid("{4244e516-c637-4db1-aff2-7a9c3ef82bf5}")]
	[SystemInterface("Evsatro.DiagramEditor.Plugin.Customizations.Commands.PrintCommandsCustomization")]
	public class PrintCommandsCustomization : ISystemInstanceRequiresInitialization
	{
		private static readonly Guid[] CommandsToDisable =
		{
			CommandGuids.PrintCommandGuid, CommandGuids.PrintPreviewCommandGuid
		};

		public void OnAllSystemInstancesAvailable()
		{
			((ICommandManager11)SystemInstances.Engine.CommandManager).QueryCommandEnabled += (s, e) =>
			{
				if (IsDisableCommand(e.CommandGuid)) e.SetWillBeDisabled();
			};
		}

		private static bool IsDisableCommand(Guid commandGuid)
		{
			// The cheap project and list checks come first, so the view and device lookups run
			// only for the two listed commands.
			if (SystemInstances.Engine.Projects.PrimaryProject != null &&
				CommandsToDisable.Contains(commandGuid))
			{
				var editorView = SystemInstances.Engine.Frame.ActiveView as IEditorView;
				if (editorView != null)
				{
					var editor = editorView.Editor;
					var device = CoDeSysDeviceHelper.GetParentDevice(40064,
						editor.ProjectHandle, editor.ObjectGuid);
					// Commands stay enabled for non-editor views or when no parent device is
					// found.
					if (device != null) return true;
				}
			}

			return false;
		}
	}
}
