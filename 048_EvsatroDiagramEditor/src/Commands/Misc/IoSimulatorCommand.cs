/*
 * Adds a view-menu command that opens the I/O simulator view through AP.Frame.OpenView using its
 * factory GUID. It has no batch name and appears only outside context menus. It is enabled only in
 * simulation mode, while logged in, when the primary project has a Nexto PLC device.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase.Guids;
using System;
using System.Drawing;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Commands.Misc
{
	[TypeGuid("{1efe406c-21f4-49e6-ac68-9cca923eec19}")]
	public class IoSimulatorCommand : IStandardCommand
	{
		/// <summary>
		/// A fixed GUID that places the command in that menu category.
		/// </summary>
		private static readonly Guid ViewMenuCategory = new Guid("{7550cc92-8a35-4635-a6a8-7b1882215928}");

		public string[] BatchCommand => null;

		public Guid Category => ViewMenuCategory;

		public string Description => Resources.Strings.IoSimulator_Description;

		public string Name => Resources.Strings.IoSimulator_Caption;

		public string ToolTipText => Resources.Strings.IoSimulator_Description;

		public bool Enabled
		{
			get
			{
				var project = AP.Deps.Engine.Projects.PrimaryProject;
				// Because && short-circuits, HasNextoPlcDevice is queried only in simulation mode
				// while logged in.
				return
					CoDeSysDeviceHelper.IsSimulationMode
					&& CoDeSysDeviceHelper.IsLoggedIn
					&& CoDeSysDeviceHelper.HasNextoPlcDevice(project);
			}
		}

		public Icon SmallIcon => Properties.Resources.IoSimulator;

		public Icon LargeIcon => Properties.Resources.IoSimulator;

		public void AddedToUI()
		{
		}

		public void RemovedFromUI()
		{
		}

		public bool IsVisible(bool isContextMenu) => !isContextMenu;

		public void ExecuteBatch(string[] arguments)
		{
			// The arguments are not used; any call opens the same view.
			AP.Frame.OpenView(ObjectGuids.IoSimulatorFactoryGuid, null);
		}

		/// <summary>
		/// Returns an empty array rather than null.
		/// </summary>
		public string[] CreateBatchArguments() => new string[0];
	}
}
