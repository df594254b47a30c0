/*
 * Writes the monitoring defaults into the PLC device's option storage, and also the source
 * download defaults unless a configuration option turns them off.
 */
namespace Evsatro.DiagramEditor.Wizard.Actions
{
	using CommunityToolkit.Diagnostics;
	using CdsObjectsHelper.Objects;
	using CodeBase.Helper;
	using Utilities;
	using NextoSystem.Wizard.Actions;

	internal class ConfigureStorageOptions : INextoSystemTargetWizardAction
	{
		private readonly IFinder finder;

		public ConfigureStorageOptions(IFinder finder)
		{
			Guard.IsNotNull(finder, nameof(finder));
			this.finder = finder;
		}

		public void Execute()
		{
			var projectHandle = finder.ProjectHandle;
			var deviceGuid = finder.PlcDeviceStub.ObjectGuid;
			var optionStorageHelper = new OptionStorageHelper(projectHandle, deviceGuid);
			optionStorageHelper.SetMonitoringDefaultValues();
			// When DontSetToAskToDownloadSourceCodeAtLogin is true, the source download defaults
			// are skipped.
			if (!ConfigurationOptions.DontSetToAskToDownloadSourceCodeAtLogin.Value)
			{
				optionStorageHelper.SetSourceDownloadDefaultValues();
			}
		}
	}
}
