/*
 * Creates a project task for a program when the current target is a Nexto target and the OEM
 * customization maps the profile and program to a task template. It adds the task by name and
 * opens its editor object. It then copies the template's default type, priority, interval and
 * watchdog settings and attaches the program as a POU. A return of false means no task was made.
 */
using System.Xml.XPath;
using _3S.ElreVia.TaskConfig;
using CdsObjectsHelper.Editors;
using CdsObjectsHelper.Tasks.Service;
using CodeBase;
using CodeBase.Customization;
using CodeBase.Enuns;
using CodeObject;
using CommunityToolkit.Diagnostics;
using NextoSet;
using TargetWizard;
using TargetWizard.Tasks;
using Utility.Xml;
using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.Wizard.TargetProfile;

namespace Evsatro.DiagramEditor.Wizard.Tasks;

internal class TasksCreatorForNexto : ITasksCreator
{
	private readonly IAddNewTaskToProject addTask;

	private readonly INextoFinder nextoFinder;

	private readonly ITargetProfileFromXml targetProfile;

	public TasksCreatorForNexto(IAddNewTaskToProject addTask, INextoFinder nextoFinder, ITargetProfileFromXml targetProfile)
	{
		Guard.IsNotNull(addTask, "addTask");
		Guard.IsNotNull(nextoFinder, "nextoFinder");
		Guard.IsNotNull(targetProfile, "targetProfile");

		this.addTask = addTask;
		this.nextoFinder = nextoFinder;
		this.targetProfile = targetProfile;
	}

	public bool CreateTask(string programName)
	{
		// MainPrg is never given a task here.
		if (programName == "MainPrg")
		{
			return false;
		}

		if (!nextoFinder.IsTarget)
		{
			return false;
		}

		// The template lookup uses the profile name from the wizard XML; null means no task is
		// defined for this program under this profile.
		BaseTask taskToProgram = Oem.GetTaskToProgram(targetProfile.ProfileName, programName);
		if (taskToProgram == null)
		{
			return false;
		}

		IGroupEditors groupEditors = nextoFinder.Editors;
		ObjectRef objectRef = addTask.Execute(taskToProgram.TaskName);
		ITaskObject taskObject = groupEditors.GetEditorObject<ITaskObject>(objectRef).GetObject(true);
		// The interval and watchdog time defaults are split into separate value and unit strings
		// before they are stored.
		CodeBase.CommonCode.GetIntervalAndUnit(taskToProgram.GetInterval().DefaultValue, out string taskInterval, out string taskUnit);
		taskObject.KindOf = taskToProgram.TaskType.DefaultValue;
		taskObject.Priority = $"{taskToProgram.Priority.DefaultValue}";
		taskObject.Interval = taskInterval;
		taskObject.IntervalUnit = taskUnit;
		CodeBase.CommonCode.GetIntervalAndUnit(taskToProgram.WatchdogTime.DefaultValue, out string watchDogTime, out string watchDogUnit);
		taskObject.Watchdog.Enabled = taskToProgram.WatchdogEnable.DefaultValue;
		taskObject.Watchdog.Time = watchDogTime;
		taskObject.Watchdog.TimeUnit = watchDogUnit;
		taskObject.Watchdog.Sensitivity = $"{taskToProgram.WatchdogSensitivity.DefaultValue}";
		// The program is attached last, after all the task settings are written.
		taskObject.POUs.Add(taskObject.CreatePOU(programName));
		return true;
	}
}
