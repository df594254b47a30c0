/*
 * Wizard action that adds a bill of materials object to the application, but only when the local
 * target settings enable it for the PLC's device identification.
 */
using CdsObjectsHelper.Objects;
using CdsObjectsHelper.Objects.Services;
using CommunityToolkit.Diagnostics;
using CodeBase.Guids;
using NextoSystem.Wizard.Actions;
using Evsatro.DiagramEditor.BillMaterials;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	internal class AddBillOfMaterials : INextoSystemTargetWizardAction
	{
		private readonly IFinder finder;
		private readonly ILocalTargetSettings localTargetSettings;
		private readonly IAddNewObjectToApplication addNewObjectToApplication;

		/// <summary>
		/// Guard.IsNotNull throws ArgumentNullException for any null dependency, so Execute can use
		/// all three fields without checks.
		/// </summary>
		public AddBillOfMaterials(IFinder finder, ILocalTargetSettings localTargetSettings, IAddNewObjectToApplication addNewObjectToApplication)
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
			if (localTargetSettings.ShouldInstallBillOfMaterials(identification))
			{
				// The object gets the shared default name and is built by the factory with the
				// bill of materials GUID.
				addNewObjectToApplication.Execute(
					BillMaterialsCommon.DefaultName,
					ObjectGuids.BillMaterialsObjectFactoryGuid,
					AddOptions.None);
			}
		}
	}
}
