/*
 * Wizard action that creates the IOQualities system GVL, but only when the local target settings
 * enable it for the PLC's device identification.
 */
using CommunityToolkit.Diagnostics;
using CdsObjectsHelper.Objects;
using CdsObjectsHelper.Gvls.Services;
using NextoSystem.Wizard.Actions;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	internal class CreateIoQualitiesGvl : INextoSystemTargetWizardAction
	{
		private readonly IFinder finder;
		private readonly IAddNewGvlToProject addNewGvlToProject;
		private readonly ILocalTargetSettings localTargetSettings;

		public CreateIoQualitiesGvl(IFinder finder, IAddNewGvlToProject addNewGvlToProject, ILocalTargetSettings localTargetSettings)
		{
			// Guard.IsNotNull throws ArgumentNullException for any null dependency.
			Guard.IsNotNull(finder, nameof(finder));
			Guard.IsNotNull(addNewGvlToProject, nameof(addNewGvlToProject));
			Guard.IsNotNull(localTargetSettings, nameof(localTargetSettings));
			this.finder = finder;
			this.addNewGvlToProject = addNewGvlToProject;
			this.localTargetSettings = localTargetSettings;
		}

		public void Execute()
		{
			var identification = finder.PlcDeviceIdentification;
			// When the setting is off, no GVL is created.
			if (localTargetSettings.ShouldInstallGvlIoQualities(identification))
			{
				addNewGvlToProject.Execute("SystemGVLs", "IOQualities");
			}
		}
	}
}
