/*
 * Checks a project's task configuration against a named profile and reports each mismatch through
 * an IVerifier. Verify collects the tasks under the project's task container into a list and
 * checks task counts and required tasks for the whole project. It then looks up each task's
 * profile entry, by exact name or else by regular expression, and validates the task's priority,
 * kind, interval, external event and watchdog against that entry. Profinet IO tasks also get a
 * watchdog check and a fixed-interval check. Verify stores the verifier and the task list in
 * fields, so NotifyError only works once Verify has started.
 */
namespace Evsatro.Forms.Profiles
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.TaskConfig;

    using CodeBase.Customization;
    using CodeBase.Helper;

    using CodeObject;

    using Evsatro.Devices;
    using Evsatro.Devices.Profiles;
    using Evsatro.DiagramEditor.Verifications;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Utilities;

    public class ProjectProfileVerifier
    {
        private const string MilisecondsUnit = "ms";
        private const string MicrosecondsUnit = "µs";

        private IVerifier _verifier;

        private List<ITaskObject> _tasks;

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private readonly int MaximumOfTasksInProject;

        [Obsolete("MULTI-TARGET.")]
        public ProjectProfileVerifier()
        {
            // Only the primary project is consulted here, whatever project handle is later passed
            // to Verify.
            IDeviceObject deviceObject = CoDeSysDeviceHelper.GetNextoPlcDevice(AP.Deps.Engine.Projects.PrimaryProject, false);
            if (deviceObject != null)
            {
                object value = TargetDevice.GetTargetSetting(deviceObject.DeviceIdentification, "taskconfiguration", "maxnumoftasks");
                // Convert.ToInt32 uses the invariant culture, so a string setting such as "16"
                // parses the same way under any locale.
                this.MaximumOfTasksInProject = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
        }

        public void Verify(IVerifier verifier, int projectHandle, string profileName)
        {
            // This is resolved before the fields are set, so a project with no task container
            // throws InvalidOperationException and leaves the fields from an earlier call as they
            // were.
            IMetaObjectStub taskContainer = GetTaskContainer(projectHandle);

            _verifier = verifier;
            // Copying into a list runs the lazy GetTasks enumeration now, so every later check
            // sees the same snapshot of tasks.
            _tasks = new List<ITaskObject>(this.GetTasks(taskContainer));

            this.VerifyNumberOfTasks(profileName, _tasks);

            foreach (ITaskObject task in _tasks)
            {
                // This returns null for a task the profile doesn't describe, and VerifyTaskFields
                // then checks nothing for it.
                BaseTask taskConfiguration = this.VerifyTasksName(profileName, task);
                this.VerifyTaskFields(task, taskConfiguration);
                if (ProfinetHelper.IsProfinetIoTask(task))
                {
                    this.VerifyWatchDogProfinetIoTask(task);
                    VerifyIntervalProfinetIoTask(task, profileName);
                }
            }
        }

        private void VerifyIntervalProfinetIoTask(ITaskObject taskObject, string profileName)
        {
            // High performance PLCs are exempt from the fixed Profinet interval.
            if (CoDeSysDeviceHelper.IsHighPerformancePlc(Stubber.ToStub(taskObject)))
            {
                return;
            }

            int interval;
            // Interval text that isn't a plain integer skips this check without any error.
            if (!int.TryParse(taskObject.Interval, out interval))
            {
                return;
            }

            // The profile entry is found among the regex tasks by its TaskName, ignoring case, and
            // not by matching the project task's own name.
            var profinetTask = Oem.GetAllRegexTasks(profileName)
                .ToList()
                .Find(t => t.TaskName.Equals("Profinet_IOTask", StringComparison.OrdinalIgnoreCase));
            if (profinetTask == null)
            {
                return;
            }

            NumericTaskValue tasks = profinetTask.GetInterval();
            
            // The profile stores µs, so an interval in ms is scaled, 10 ms becoming 10000; one
            // in µs is compared as it is.
            var intervalMs = string.Equals(taskObject.IntervalUnit, MicrosecondsUnit, StringComparison.OrdinalIgnoreCase) ? interval : interval * 1000;
            
            if(tasks.DefaultValue != intervalMs)
            {
                // The value is converted back to ms for the message with integer division, so a
                // default of 4000 is reported as 4.
                long interfaceMs = tasks.DefaultValue / 1000;

                NotifyError(taskObject.MetaObject.ObjectGuid, Resources.Strings.ProjectProfileVerifier_TaskDefaultIntervalErrorOldsPlcs, taskObject.Name, interfaceMs);
            }
        }

        private void VerifyWatchDogProfinetIoTask(ITaskObject taskObject)
        {
            // An enabled watchdog on a Profinet IO task is always an error here, whatever the
            // profile's watchdog settings say.
            if (taskObject.Watchdog.Enabled)
            {
                NotifyError(taskObject.MetaObject.ObjectGuid, Resources.Strings.ProjectProfileVerifier_WatchDogError, taskObject.Name);
            }
        }

        /// <summary>
        /// Normalises a task field value to the bare number the profile validates. For example,
        /// "T#10ms" with unit "ms" becomes "10" and then "10000", and "t#250µs" with unit "µs"
        /// becomes "250". The two-character suffix is stripped whatever the unit argument is. The
        /// "000" scaling needs unit to equal "ms" exactly, case included, and blank text stays
        /// blank.
        /// </summary>
        private static string FormatValue(string value, string unit)
        {
            // Remove the leading 't#' in the value;
            if (value.StartsWith("t#", StringComparison.OrdinalIgnoreCase))
            {
                value = value.Substring(2);
            }

            // Remove the trailing ms/µs in the value;
            if (value.EndsWith(MilisecondsUnit, StringComparison.OrdinalIgnoreCase) ||
                value.EndsWith(MicrosecondsUnit, StringComparison.OrdinalIgnoreCase))
            {
                value = value.Substring(0, value.Length - 2);
            }

            value += unit == MilisecondsUnit && !string.IsNullOrWhiteSpace(value) ? "000" : string.Empty;

            return value;
        }

        /// <summary>
        /// Scans every object of the project and returns the stub of the first one whose type
        /// implements ITaskConfigObject. Without such an object it throws instead of returning
        /// null.
        /// </summary>
        [Obsolete("MULTI-TARGET. Use Finder.GetTaskConfigFrom().")]
        private static IMetaObjectStub GetTaskContainer(int projectHandle)
        {
            foreach (var objectId in AP.Deps.ObjectMgr.GetAllObjects(projectHandle))
            {
                IMetaObjectStub obj = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, objectId);
                if (typeof(ITaskConfigObject).IsAssignableFrom(obj.ObjectType))
                {
                    return obj;
                }
            }

            throw new InvalidOperationException("The project has no task container.");
        }

        /// <summary>
        /// Turns a profile value into display text when hasUnit is set. A value longer than three
        /// characters loses its last three and shows ms, so 10000 gives "10ms", while 500 gives
        /// "500µs". Without a unit, the invariant string is returned unchanged.
        /// </summary>
        private static string FormatValueToMessage(object value, bool hasUnit)
        {
            string message = Convert.ToString(value, CultureInfo.InvariantCulture);

            if (hasUnit)
            {
                if (message.Length > 3)
                {
                    message = message.Substring(0, message.Length - 3);
                    message += MilisecondsUnit;
                }
                else
                {
                    message += MicrosecondsUnit;
                }
            }

            return message;
        }

        /// <summary>
        /// Builds the accepted-values text for an error message. A read-only value yields only its
        /// default. Otherwise the text starts with the equals-to prefix when ValidValues exist,
        /// followed by one Or fragment per valid value and one Between fragment per range of a
        /// NumericTaskValue. The last three characters are then cut from the whole string. An
        /// editable value with no valid values and no ranges gives an empty string.
        /// </summary>
        private static string GenerateAcceptedValues<T>(ITaskValue<T> taskValue, bool hasUnit)
        {
            string msgAcceptedValues = string.Empty;
            if (taskValue.IsReadOnly)
            {
                msgAcceptedValues = string.Format(
                    CultureInfo.InvariantCulture,
                    Resources.Strings.ProjectProfileVerifier_EqualsTo,
                    FormatValueToMessage(taskValue.DefaultValue, hasUnit));
            }
            else
            {
                if (taskValue.ValidValues.Length > 0)
                {
                    msgAcceptedValues = Resources.Strings.ProjectProfileVerifier_EqualsToWithoutParameter;
                    foreach (T item in taskValue.ValidValues)
                    {
                        msgAcceptedValues += string.Format(
                            CultureInfo.InvariantCulture,
                            Resources.Strings.ProjectProfileVerifier_Or,
                            FormatValueToMessage(item, hasUnit));
                    }
                }

                NumericTaskValue numericTask = taskValue as NumericTaskValue;
                if (numericTask != null)
                {
                    if (numericTask.ValidRanges.Length > 0)
                    {
                        foreach (Range validRange in numericTask.ValidRanges)
                        {
                            msgAcceptedValues += string.Format(
                                CultureInfo.InvariantCulture,
                                Resources.Strings.ProjectProfileVerifier_Between,
                                FormatValueToMessage(validRange.MinimumValue, hasUnit),
                                FormatValueToMessage(validRange.MaximumValue, hasUnit));
                        }
                    }
                }

                // Remove last comma
                if (msgAcceptedValues.Length > 3)
                {
                    msgAcceptedValues = msgAcceptedValues.Substring(0, msgAcceptedValues.Length - 3);
                }
            }

            return msgAcceptedValues;
        }

        /// <summary>
        /// The count rules apply only when the profile forbids tasks beyond its own list. The
        /// required-task check at the end runs for every profile.
        /// </summary>
        private void VerifyNumberOfTasks(string profileName, List<ITaskObject> tasks)
        {
            BaseTask[] allTasks = Oem.GetAllTasks(profileName).ToArray();
            RegularExpressionTask[] expressionTasks = Oem.GetAllRegexTasks(profileName).ToArray();

            if (!Oem.VerifyAllowCreateOtherTasks(profileName))
            {
                // The allowed total starts at the fixed task count and grows by each regex entry's
                // MaximumInstances. It is reduced by one when the regex also matches a fixed task
                // name, so that task isn't counted twice. For example, 3 fixed tasks and one regex
                // allowing 4 that matches one of them give 3 + 4 - 1 = 6.
                int tasksMaxim = allTasks.Length;
                foreach (RegularExpressionTask expression in expressionTasks)
                {
                    tasksMaxim += expression.MaximumInstances;

                    foreach (BaseTask task in allTasks)
                    {
                        if (expression.Expression.IsMatch(task.TaskName))
                        {
                            tasksMaxim--;
                            break;
                        }
                    }

                    // Adding stops once the device limit is reached. With a limit of 0 (no device
                    // found), this breaks after the first regex and the total check below never
                    // fires.
                    if (tasksMaxim >= this.MaximumOfTasksInProject)
                    {
                        break;
                    }
                }

                // Each regex entry is checked on its own: matching project tasks are counted in
                // list order, and a single error is raised as soon as the count passes
                // MaximumInstances.
                foreach (RegularExpressionTask expression in expressionTasks)
                {
                    int i = 0;
                    foreach (ITaskObject task in tasks)
                    {
                        if (expression.Expression.IsMatch(task.Name))
                        {
                            i++;
                        }

                        if (i > expression.MaximumInstances)
                        {
                            // Guid.Empty marks a project-wide error that isn't tied to any single
                            // task object.
                            NotifyError(
                                Guid.Empty,
                                Resources.Strings.ProjectProfileVerifier_MaximumSpecificTask,
                                expression.MaximumInstances,
                                expression.TaskName);
                            break;
                        }
                    }
                }

                // When the computed total has reached the device limit, no total-count error is
                // raised here.
                if (tasksMaxim < this.MaximumOfTasksInProject && tasks.Count > tasksMaxim)
                {
                    NotifyError(
                        Guid.Empty,
                        Resources.Strings.ProjectProfileVerifier_MaximumTasks,
                        tasksMaxim);
                }
            }

            // Each mandatory profile task must exist in the project under exactly the same name,
            // case included.
            foreach (Task task in allTasks)
            {
                if (task.OptionalObject == false && !tasks.Any(t => t.Name == task.TaskName))
                {
                    NotifyError(
                        Guid.Empty,
                        Resources.Strings.ProjectProfileVerifier_TaskRequired,
                        task.TaskName);
                }
            }
        }

        /// <summary>
        /// Looks for an exact-name profile entry first and a regex entry second. A task with
        /// neither is an error only when the profile forbids other tasks and the task isn't an
        /// Ethernet task under the profile named MachineProfile (name compared ignoring case). The
        /// entry found, or null, is returned for the field checks.
        /// </summary>
        private BaseTask VerifyTasksName(string profileName, ITaskObject taskObject)
        {
            BaseTask taskConfiguration = Oem.GetTask(profileName, taskObject.Name);
            if (taskConfiguration == null)
            {
                taskConfiguration = Oem.GetRegexTask(profileName, taskObject.Name);
            }

            bool machineProfile = profileName.Equals("MachineProfile", StringComparison.OrdinalIgnoreCase)
                                  && taskObject.KindOf == KindOfTask.Ethernet;

            if (taskConfiguration == null && !Oem.VerifyAllowCreateOtherTasks(profileName) && !machineProfile)
            {
                NotifyError(taskObject.MetaObject.ObjectGuid, Resources.Strings.ProjectProfileVerifier_InvalidTaskName, taskObject.Name);
            }

            return taskConfiguration;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        private void VerifyTaskFields(ITaskObject taskObject, BaseTask taskConfiguration)
        {
            if (taskConfiguration != null)
            {
                NumericTaskValue intervalValue = taskConfiguration.GetInterval();

                this.VerifyField(
                    taskObject,
                    Resources.Strings.ProjectProfileVerifier_Priority,
                    taskConfiguration.Priority,
                    taskObject.Priority,
                    string.Empty);

                // This overload compares the ToString text of KindOf, with no unit.
                this.VerifyField(
                    taskObject,
                    Resources.Strings.ProjectProfileVerifier_KindOfTask,
                    taskConfiguration.TaskType,
                    taskObject.KindOf);

                var isMachine = ProjectProfileHelper.IsMachineConfigurationFrom(Stubber.ToStub(taskObject));
                // Both flags are evaluated, since & doesn't short-circuit. The interval check is
                // skipped only when the option is on and the task belongs to a machine
                // configuration.
                if (!(ConfigurationOptions.NotCheckMainTaskForMachineProfile.Value & isMachine))
                {
                    this.VerifyField(
                        taskObject,
                        Resources.Strings.ProjectProfileVerifier_Interval,
                        intervalValue,
                        taskObject.Interval,
                        taskObject.IntervalUnit);
                }

                this.VerifyField(
                    taskObject,
                    Resources.Strings.ProjectProfileVerifier_ExternalEvent,
                    taskConfiguration.ExternalEvent,
                    taskObject.ExternalEvent,
                    string.Empty);

                // Watchdog checks are skipped only for the task named exactly MainTask, and only
                // while UnlockMainTaskWatchdog is on.
                if (!taskObject.Name.Equals("MainTask") || !ConfigurationOptions.UnlockMainTaskWatchdog.Value)
                {
                    this.VerifyField(
                        taskObject,
                        Resources.Strings.ProjectProfileVerifier_Sensitivity,
                        taskConfiguration.WatchdogSensitivity,
                        taskObject.Watchdog.Sensitivity,
                        string.Empty);

                    if (!taskConfiguration.WatchdogEnable.ValidadeValue(taskObject.Watchdog.Enabled))
                    {
                        // The message names the opposite of the current state as the value the
                        // profile expects.
                        string falseMessage = taskObject.Watchdog.Enabled
                                                  ? Resources.Strings.ProjectProfileVerifier_Disabled
                                                  : Resources.Strings.ProjectProfileVerifier_Enabled;

                        NotifyError(
                            taskObject.MetaObject.ObjectGuid,
                            Resources.Strings.ProjectProfileVerifier_InvalidFieldValue,
                            Resources.Strings.ProjectProfileVerifier_Watchdog,
                            taskObject.Name,
                            falseMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Overload for non-string fields: the value's ToString text is checked with no unit, so
        /// FormatValue strips the prefix and suffix but never scales.
        /// </summary>
        private void VerifyField<T>(ITaskObject taskObject, string fieldName, ITaskValue<T> taskValue, T value)
        {
            this.VerifyField(taskObject, fieldName, taskValue, value.ToString(), string.Empty);
        }

        private void VerifyField<T>(
            ITaskObject taskObject, 
            string fieldName, 
            ITaskValue<T> taskValue, 
            string value, 
            string unit)
        {
            // Formatting comes first, so a value entered as "t#10ms" with unit ms reaches
            // ValidadeValue as "10000".
            value = FormatValue(value, unit);
            if (!taskValue.ValidadeValue(value))
            {
                // Of the calls in VerifyTaskFields, only the interval check passes a unit, so only
                // its accepted values are shown with ms or µs.
                bool hasUnit = !string.IsNullOrEmpty(unit);
                string msgAcceptedValues = GenerateAcceptedValues(taskValue, hasUnit);
                NotifyError(
                    taskObject.MetaObject.ObjectGuid,
                    Resources.Strings.ProjectProfileVerifier_InvalidFieldValue,
                    fieldName,
                    taskObject.Name,
                    msgAcceptedValues);
            }
        }

        private void NotifyError(Guid id, string format, params object[] args)
        {
            // _verifier is assigned in Verify, so this must not run before Verify.
            _verifier.NotifyError(id, string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// Lazily yields the object of each child of the task container, read through the object
        /// manager. It leaves out the Configuration entry and the tasks matched by the listed names
        /// and prefixes. A child whose object isn't an ITaskObject comes out as null, and a null
        /// container yields nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "TODO: Fix and remove this when possible.")]
        private IEnumerable<ITaskObject> GetTasks(IMetaObjectStub taskContainer)
        {
            if (taskContainer != null)
            {
                foreach (Guid taskId in taskContainer.SubObjectGuids)
                {
                    IMetaObject taskMetaObject = AP.Deps.ObjectMgr.GetObjectToRead(taskContainer.ProjectHandle, taskId);

                    string taskName = taskMetaObject.Name;
                    if (string.CompareOrdinal(taskName, "Configuration") == 0
                        || taskName.StartsWith("ATModbus", StringComparison.Ordinal)
                        || taskName.StartsWith("ATPid11efa6fa_", StringComparison.Ordinal)
                        || taskName.Equals("VISU_TASK", StringComparison.Ordinal)
                        || taskName.Equals("AlarmManagerTask", StringComparison.Ordinal)
                        || taskName.Equals("TrendRecordingTask", StringComparison.Ordinal))
                    {
                        continue;
                    }

                    yield return taskMetaObject.Object as ITaskObject;
                }
            }
        }
    }
}
