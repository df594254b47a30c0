/*
 * Wizard action that adds a configuration and consumption object to the application, but only when
 * the local target settings enable it for the PLC's device identification.
 */
using CommunityToolkit.Diagnostics;
using CdsObjectsHelper.Objects;
using CdsObjectsHelper.Objects.Services;
using CodeBase.Guids;
using NextoSystem.Wizard.Actions;
using Evsatro.DiagramEditor.ConfigAndConsumption;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	internal class AddConfigAndConsumption : INextoSystemTargetWizardAction
	{
		private readonly IFinder finder;
		private readonly ILocalTargetSettings localTargetSettings;
		private readonly IAddNewObjectToApplication addNewObjectToApplication;

		/// <summary>
		/// Guard.IsNotNull throws ArgumentNullException for any null dependency, so Execute can use
		/// all three fields without checks.
		/// </summary>
		public AddConfigAndConsumption(IFinder finder, ILocalTargetSettings localTargetSettings, IAddNewObjectToApplication addNewObjectToApplication)
		{
			Guard.IsNotNull(finder, nameof(finder));
			Guard.IsNotNull(localTargetSettings, nameof(localTargetSettings));
			Guard.IsNotNull(addNewObjectToApplication, nameof(addNewObjectToApplication));
			this.finder = finder;
			this.localTargetSettings = localTargetSettings;
			this.addNewObjectToApplication = addNewObjectToApplication;
		}

		public void Execute()
		{
			var identification = finder.PlcDeviceIdentification;
			// When the setting is off, Execute returns without adding anything.
			if (localTargetSettings.ShouldInstallConfigConsumption(identification))
			{
				// The object gets the shared default name and is built by the factory with the
				// configuration and consumption GUID.
				addNewObjectToApplication.Execute(
					ConfigAndConsumptionCommon.DefaultName,
					ObjectGuids.ConfigAndConsumptionObjectFactoryGuid,
					AddOptions.None);
			}
		}
	}
}
