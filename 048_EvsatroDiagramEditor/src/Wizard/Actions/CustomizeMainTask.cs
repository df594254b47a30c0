/*
 * Rewrites the MainTask: it becomes cyclic at priority 13, takes its interval from the target
 * default, runs only MainPrg, and gets a watchdog of 1000 with sensitivity 1.
 */
using CommunityToolkit.Diagnostics;
using CdsObjectsHelper.Editors;
using _3S.ElreVia.TaskConfig;
using NextoSystem.Wizard.Actions;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	internal class CustomizeMainTask : INextoSystemTargetWizardAction
	{
		private readonly IEditorFinder editorFinder;
		private readonly ILocalTargetSettings localTargetSettings;

		public CustomizeMainTask(IEditorFinder editorFinder, ILocalTargetSettings localTargetSettings)
		{
			Guard.IsNotNull(editorFinder, nameof(editorFinder));
			Guard.IsNotNull(localTargetSettings, nameof(localTargetSettings));
			this.editorFinder = editorFinder;
			this.localTargetSettings = localTargetSettings;
		}

		public void Execute()
		{
			var mainTaskEditor = editorFinder.GetTaskEditor("MainTask");
			var identification = editorFinder.Finder.PlcDeviceIdentification;

			var mainTask = mainTaskEditor.GetObject(true);

			// Integer division truncates, so a default of 20000 gives 20 and 1500 gives 1; the
			// result is written with unit ms.
			int intervals = localTargetSettings.GetMainTaskDefaultInterval(identification) / 1000;
			// The MainPrg POU object is created before the list is cleared, so it can be the sole
			// entry added back.
			var mainPrgPouObject = mainTask.CreatePOU("MainPrg");

			mainTask.KindOf = KindOfTask.Cyclic;
			mainTask.Priority = "13";
			mainTask.Interval = string.Format("{0}", intervals);
			mainTask.IntervalUnit = "ms";
			// Clearing first removes any earlier POU entries, leaving MainPrg as the task's only
			// POU.
			mainTask.POUs.Clear();
			mainTask.POUs.Add(mainPrgPouObject);
			mainTask.Watchdog.Enabled = true;
			mainTask.Watchdog.Time = "1000";
			mainTask.Watchdog.Sensitivity = "1";
		}
	}
}
