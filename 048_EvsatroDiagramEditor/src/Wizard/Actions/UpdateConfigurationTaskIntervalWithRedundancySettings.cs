using CommunityToolkit.Diagnostics;
using Evsatro.DiagramEditor.MastertoolConnector;
using CodeBase.Enuns;
using CdsObjectsHelper.Editors;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	/// <summary>
	/// Implementation of <see cref="IConfigureRedundancyInWizardAction"/>>
	/// to update the CPU redundancy settings with a configuration task interval.
	/// </summary>
	internal sealed class UpdateConfigurationTaskIntervalWithRedundancySettings : IConfigureRedundancyInWizardAction
	{
		private readonly INextoCpuMastertoolConnectorResolver mastertoolConnectorResolver;
		private readonly ITargetWizardRedundancyInfo redundancyInfo;
		private readonly IEditorFinder editorFinder;

		/// <summary>
		/// Creates a new instance of <see cref="UpdateConfigurationTaskIntervalWithRedundancySettings"/> object.
		/// </summary>
		/// <param name="mastertoolConnectorResolver">Resolver for finding the Mastertool connector.</param>
		/// <param name="redundancyInfo">Contains the selected level of redundancy in the wizard.</param>
		/// <param name="editorFinder">Finder to get the editor for a RepositoryObject.</param>
		public UpdateConfigurationTaskIntervalWithRedundancySettings(INextoCpuMastertoolConnectorResolver mastertoolConnectorResolver, ITargetWizardRedundancyInfo redundancyInfo, IEditorFinder editorFinder)
		{
			Guard.IsNotNull(mastertoolConnectorResolver, nameof(mastertoolConnectorResolver));
			Guard.IsNotNull(redundancyInfo, nameof(redundancyInfo));
			Guard.IsNotNull(editorFinder, nameof(editorFinder));
			this.mastertoolConnectorResolver = mastertoolConnectorResolver;
			this.redundancyInfo = redundancyInfo;
			this.editorFinder = editorFinder;
		}

		/// <summary>
		/// Executes this action by changing the intervals in the configuration task.
		/// </summary>
		public void Execute()
		{
			// Only cluster redundancy changes the configuration task; other redundancy levels
			// leave it as it is.
			if (redundancyInfo.RedundancyInfo != RedundancyInfoEnum.ClusterRedundancy)
			{
				return;
			}

			// Parameter id of the cluster redundancy interval on the Mastertool connector.
			var clusterRedundancyIntervalId = 2231369735L;
			var mastertoolConnectorEditor = mastertoolConnectorResolver.GetConnectorEditor();
			// Only the parameter's default value is used for the interval, not a value the user
			// has set.
			var clusterRedundancyInterval = mastertoolConnectorEditor.GetParameter(clusterRedundancyIntervalId, false);
			var configurationTaskEditor = editorFinder.GetTaskEditor("Configuration");
			var configurationTask = configurationTaskEditor.GetObject(true);
			// The interval is copied as given, and the task's interval unit is not changed here.
			configurationTask.Interval = clusterRedundancyInterval.DefaultValue;
		}
	}
}
