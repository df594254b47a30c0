using CommunityToolkit.Diagnostics;
using CodeBase.Enuns;
using _3S.ElreVia.TaskConfig;
using CdsObjectsHelper.Editors;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	/// <summary>
	/// Implementation of <see cref="IConfigureRedundancyInWizardAction"/>>
	/// to update the MainTask WatchDog settings with CPU redundancy settings.
	/// </summary>
	internal class UpdateMainTaskWatchDogWithRedundancySettings : IConfigureRedundancyInWizardAction
	{
		private readonly IEditorFinder editorFinder;

		/// <summary>
		/// Creates a new instance of <see cref="UpdateMainTaskWatchDogWithRedundancySettings"/> object.
		/// </summary>
		/// <param name="editorFinder">Finder to get the editor for a RepositoryObject.</param>
		public UpdateMainTaskWatchDogWithRedundancySettings(IEditorFinder editorFinder)
		{
			Guard.IsNotNull(editorFinder, nameof(editorFinder));
			this.editorFinder = editorFinder;
		}

		/// <summary>
		/// Executes this action by changing the MainTask settings.
		/// </summary>
		public void Execute()
		{
			// Applied to MainTask on every run, whatever redundancy level was chosen.
			var masterTaskEditor = editorFinder.GetTaskEditor("MainTask");
			var masterTask = masterTaskEditor.GetObject(true);
			// The time unit is set together with the time, so the watchdog is 1000 ms whatever
			// unit was set before.
			masterTask.Watchdog.Time = "1000";
			masterTask.Watchdog.TimeUnit = "ms";
		}
	}
}
