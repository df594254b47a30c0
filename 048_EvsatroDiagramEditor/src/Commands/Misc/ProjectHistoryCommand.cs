/*
 * Adds a project-menu command that shows the project history form modally. It has no batch name
 * and no icons, is enabled while a primary project exists, and is visible only outside context
 * menus when the ShowMenuProjectHistory option is on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase.Guids;
using Evsatro.Forms.ProjectHistory;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Commands.Misc
{
	[TypeGuid("{6C0F76BB-0391-4A8D-8202-0092FD60F827}")]
	public class ProjectHistoryCommand : IStandardCommand
	{
		public Guid Category => CommandCategoryGuids.ProjectMenuCategoryGuid;

		public string Name => Resources.Strings.ProjectHistoryCommand_Name;

		public string Description => Resources.Strings.ProjectHistoryCommand_Description;

		public string ToolTipText => Description;

		public Icon? SmallIcon => null;

		public Icon? LargeIcon => null;

		public bool Enabled => AP.PrimaryProject != null;

		public string[]? BatchCommand => null;

		/// <summary>
		/// Short-circuit evaluation means the option is read only when the request is not for a
		/// context menu.
		/// </summary>
		public bool IsVisible(bool bContextMenu) => !bContextMenu && ConfigurationOptions.ShowMenuProjectHistory.Value;

		public void ExecuteBatch(string[]? arguments)
		{
			// The using declaration disposes the form when the method returns, after the modal
			// dialog closes; the arguments are ignored.
			using var form = new ProjectHistoryForm();
			form.ShowDialog();
		}

		public string[]? CreateBatchArguments() => Array.Empty<string>();

		public void AddedToUI()
		{
		}

		public void RemovedFromUI()
		{
		}
	}
}
