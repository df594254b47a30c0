/*
 * Creates and sets up the Configuration task, and keeps its priority number from falling below 4.
 * AddNewConfigurationTask.Execute adds the task to the project and opens its editor object. It
 * then sets the interval, unit, priority and watchdog, puts a new EtherCAT POU at the front of the
 * task's POU list, and runs UpdateConfigurationTaskPriority. That second class writes 4 over any
 * parsed priority below 4, but only when the Nexto system finder reports a target and the
 * Configuration editor exists.
 */
using CodeObject;
using CommunityToolkit.Diagnostics;
using System.Globalization;
using CdsObjectsHelper.Tasks.Service;
using CdsObjectsHelper.Editors;
using _3S.ElreVia.TaskConfig;
using NextoSystem;
using NextoSet;
using Evsatro.DiagramEditor.NextoFeatures;

namespace Evsatro.DiagramEditor.Services.ConfigurationTask
{
    internal class AddNewConfigurationTask : IAddNewConfigurationTask
    {
        private readonly IAddNewTaskToProject addNewTask;
        private readonly IEditorFinder editorFinder;
        private readonly INextoFeature nextoFeature;
        private readonly IUpdateConfigurationTaskPriority updateConfigurationTaskPriority;

        /// <summary>
        /// Each dependency goes through Guard.IsNotNull, which throws ArgumentNullException naming
        /// the argument when it is null.
        /// </summary>
        public AddNewConfigurationTask(
            IAddNewTaskToProject addNewTask,
            IEditorFinder editorFinder,
            INextoFeature nextoFeature,
            IUpdateConfigurationTaskPriority updateConfigurationTaskPriority)
        {
            Guard.IsNotNull(addNewTask, nameof(addNewTask));
            Guard.IsNotNull(editorFinder, nameof(editorFinder));
            Guard.IsNotNull(nextoFeature, nameof(nextoFeature));
            Guard.IsNotNull(updateConfigurationTaskPriority, nameof(updateConfigurationTaskPriority));

            this.addNewTask = addNewTask;
            this.editorFinder = editorFinder;
            this.nextoFeature = nextoFeature;
            this.updateConfigurationTaskPriority = updateConfigurationTaskPriority;
        }

        public ObjectRef Execute()
        {
            // The reference from the project insert is what Execute returns; the settings below
            // are changed through the Configuration task editor's object.
            ObjectRef taskObjectRef = this.addNewTask.Execute("Configuration");
            ITaskObject taskObject = this.editorFinder.GetTaskEditor("Configuration").GetObject(true);

            // The interval is stored as text in microseconds: 5000 on a high-performance target,
            // 4000 otherwise.
            taskObject.Interval = this.nextoFeature.IsHighPerformanceTarget() ? "5000" : "4000";
            taskObject.IntervalUnit = "µs";
            taskObject.Priority = "4";
            taskObject.Watchdog.Enabled = false;

            // The POU is named after the task, so a task called Configuration gets
            // Configuration.EtherCAT_Task, and the same text becomes its comment.
            string ethercatPouName = $"{taskObject.Name}.EtherCAT_Task";
            IPouObject ethercatPouObject = taskObject.CreatePOU(ethercatPouName);

            ethercatPouObject.Comment = ethercatPouName;
            // Index 0 puts the EtherCAT POU ahead of any POUs already in the task.
            taskObject.POUs.Insert(0, ethercatPouObject);

            // Runs after the fields above are set, so the minimum-priority rule sees the values
            // just written.
            this.updateConfigurationTaskPriority.Execute();

            return taskObjectRef;
        }
    }

    internal class UpdateConfigurationTaskPriority : IUpdateConfigurationTaskPriority
    {
        /// <summary>
        /// Used as the lowest allowed priority number, not as an interval.
        /// </summary>
        private const int MinIntervalConfigurationTask = 4;
        private readonly IEditorFinder editorFinder;
        private readonly INextoFinder<INextoSystemTag> nextoSystemFinder;

        public UpdateConfigurationTaskPriority(IEditorFinder editorFinder, INextoFinder<INextoSystemTag> nextoSystemFinder)
        {
            Guard.IsNotNull(editorFinder, nameof(editorFinder));
            Guard.IsNotNull(nextoSystemFinder, nameof(nextoSystemFinder));

            this.editorFinder = editorFinder;
            this.nextoSystemFinder = nextoSystemFinder;
        }

        public void Execute()
        {
            // Without a target from the Nexto system finder, the priority is left as it is.
            if (!this.nextoSystemFinder.IsTarget)
            {
                return;
            }

            var taskEditor = this.editorFinder.GetTaskEditor("Configuration");

            if (taskEditor is null)
            {
                return;
            }

            // For example, a priority of "2" parses to 2, which is below 4, so "4" is written. A
            // priority of "6", or one that fails to parse, is left unchanged. The read uses
            // GetObject(false); only the write uses GetObject(true).
            if (int.TryParse(taskEditor.GetObject(false).Priority, out int currentPriority) && currentPriority < MinIntervalConfigurationTask)
            {
                taskEditor.GetObject(true).Priority = MinIntervalConfigurationTask.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
