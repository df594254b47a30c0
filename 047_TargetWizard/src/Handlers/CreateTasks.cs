/*
 * Holds two task handlers. CreateMainTask adds a task configuration and a cyclic task named
 * MainTask that runs the main resolved program. CreateOtherTasks offers the resolved programs in
 * order to the task creators and stops after the first task any of them creates.
 */
using CodeObject;
using CommunityToolkit.Diagnostics;
using CdsObjectsHelper.Editors;
using CdsObjectsHelper.Tasks.Service;
using System.Collections.Generic;
using TargetWizard.Programs;
using TargetWizard.Tasks;

namespace TargetWizard.Handlers
{
    internal class CreateOtherTasks : ITargetWizardHandler
    {
        private readonly IResolvedPrograms resolvedPrograms;
        private readonly IReadOnlyList<ITasksCreator> tasksCreators;

        /// <summary>
        /// The order of tasksCreators decides which creator sees each program first.
        /// </summary>
        public CreateOtherTasks(IResolvedPrograms resolvedPrograms, IReadOnlyList<ITasksCreator> tasksCreators)
        {
            Guard.IsNotNull(resolvedPrograms);
            Guard.IsNotNull(tasksCreators);

            this.resolvedPrograms = resolvedPrograms;
            this.tasksCreators = tasksCreators;
        }

        /// <summary>
        /// Recuse each available program and try to create the appropriate task
        /// Stop processing when a task has been created succefully
        /// </summary>
        public void Execute()
        {
            foreach (var resolvedProgram in resolvedPrograms.Programs)
            {
                // With programs P1 then P2: if no creator accepts P1 but one accepts P2, P2's task
                // is made and the loop ends, so later programs are never offered.
                if (CreateTask(resolvedProgram.Name))
                {
                    // return the first sucessfully created task
                    return;
                }
            }
        }

        /// <summary>
        /// Tries the creators in list order for one program and returns true as soon as one reports
        /// success; an empty creator list gives false.
        /// </summary>
        private bool CreateTask(string programName)
        {
            foreach (var taskCreator in tasksCreators)
            {
                if (taskCreator.CreateTask(programName))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Create a main task
    /// </summary>
    internal class CreateMainTask : ITargetWizardHandler
    {
        /// <summary>
        /// The editors give access to a task's editable object, the two add services create the
        /// configuration and the task, and resolvedPrograms supplies the main program name.
        /// </summary>
        private readonly IGroupEditors editors;
        private readonly IAddNewTaskConfigToProject addNewTaskConfigToProject;
        private readonly IAddNewTaskToProject addNewTaskToProject;
        private readonly IResolvedPrograms resolvedPrograms;

        public CreateMainTask(
            IGroupEditors editors,
            IAddNewTaskConfigToProject addNewTaskConfigToProject,
            IAddNewTaskToProject addNewTaskToProject,
            IResolvedPrograms resolvedPrograms)
        {
            Guard.IsNotNull(editors);
            Guard.IsNotNull(addNewTaskConfigToProject);
            Guard.IsNotNull(addNewTaskToProject);
            Guard.IsNotNull(resolvedPrograms);

            this.editors = editors;
            this.addNewTaskConfigToProject = addNewTaskConfigToProject;
            this.addNewTaskToProject = addNewTaskToProject;
            this.resolvedPrograms = resolvedPrograms;
        }

        public void Execute()
        {
            // The task configuration is added before the task, and the new task's reference then
            // feeds the default-setting step.
            this.addNewTaskConfigToProject.Execute("Task Configuration");
            var mainTask = this.addNewTaskToProject.Execute("MainTask");
            this.UpdateTaskWithDefaultValues(mainTask);
        }

        private void UpdateTaskWithDefaultValues(ObjectRef taskRef)
        {
            var mainProgramName = this.resolvedPrograms.MainProgramName;
            var editorTask = this.editors.GetEditorObject<_3S.ElreVia.TaskConfig.ITaskObject>(taskRef);
            var task = editorTask.GetObject(true);
            // Priority, interval and unit are set as strings: priority 1 and a 20 ms cycle.
            task.KindOf = _3S.ElreVia.TaskConfig.KindOfTask.Cyclic;
            task.Priority = "1";
            task.Interval = "20";
            task.IntervalUnit = "ms";

            // The main program name is turned into a POU entry and added to the task's POU list.
            var taskPou = task.CreatePOU(mainProgramName);
            task.POUs.Add(taskPou);
        }
    }
}
