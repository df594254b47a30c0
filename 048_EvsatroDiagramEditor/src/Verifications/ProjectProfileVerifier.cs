/*
 * Checks a project's task configuration against its target profile and reports each mismatch as an
 * error through the verifier. Verify finds the task container and stores the verifier and the
 * filtered task list in static fields. It then checks the profile name against the CPU's
 * redundancy setting, and checks each task's priority, kind, interval and watchdog against the
 * profile's task definition, with extra rules for Profinet IO tasks. The value helpers normalise
 * the entered text before validation and turn the allowed values back into readable text for the
 * error message. Because the state is static, every helper depends on Verify having set it first.
 */
namespace Evsatro.DiagramEditor.Verifications
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.TaskConfig;

    using CdsObjectsHelper.Objects;

    using CodeBase.Customization;
    using CodeBase.Helper;

    using CodeObject;

    using static Evsatro.DiagramEditor.AP;

    using Evsatro.DiagramEditor.Wizard.TargetProfile;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    public static class ProjectProfileVerifier
    {
        private const string MilisecondsUnit = "ms";
        private const string MicrosecondsUnit = "µs";

        /// <summary>
        /// Assigned by Verify before any check runs. NotifyError reads it, so the private helpers
        /// only work inside a Verify pass.
        /// </summary>
        private static IVerifier _verifier;
        private static List<ITaskObject> _tasks;

        public static void Verify(IVerifier verifier)
        {
            var applicationStub = verifier?.Context?.ApplicationStub;
            IFinder finder = Deps.FinderFactory.CreateFrom(applicationStub);
            IMetaObjectStub taskContainer = finder.GetTaskConfig();
            // Without a task configuration nothing is checked, and the static fields keep their
            // values from the previous run.
            if (taskContainer == null)
            {
                return;
            }

            _verifier = verifier;
            // Copying into a list runs the deferred GetTasks iterator once, so each task object is
            // read from the object manager a single time.
            _tasks = new List<ITaskObject>(GetTasks(taskContainer));

            var profileName = Deps.GetTargetProfileNameFrom.Execute(taskContainer);
            VerifyProjectProfileFrom(taskContainer, profileName);

            foreach (var taskObject in _tasks)
            {
                // A task definition from the active profile is preferred. Otherwise the generic
                // constraint with the same task name is used, and when neither exists
                // VerifyTaskFields checks nothing.
                BaseTask taskConfiguration = Oem.GetTask(profileName, taskObject.Name) ?? Oem.GetTaskConstraint(taskObject.Name);
                VerifyTaskFields(taskObject, taskConfiguration, finder);

                // Profinet IO tasks get two extra checks: the watchdog must be off, and the
                // interval is compared with the Profinet_IOTask constraint.
                if (ProfinetHelper.IsProfinetIoTask(taskObject))
                {
                    VerifyWatchDogProfinetIoTask(taskObject);
                    VerifyIntervalProfinetIoTask(taskObject, finder);
                }
            }
        }
        
        private static void VerifyProjectProfileFrom(IMetaObjectStub referenceStub, string profileName)
        {
            IMetaObjectStub cpuDevice = NextoSystem.GetCpuDeviceFrom(referenceStub);

            // A cluster-redundant CPU requires the half-cluster profile, compared
            // case-insensitively. Because of the else branch, a project that fails this rule is
            // not also checked for an unknown profile name.
            if (RedundancyHelper.IsClusterRedundantEnabledFrom(cpuDevice) && !string.Equals(profileName, Oem.Profiles.HalfClusterRedundancyProfile, StringComparison.OrdinalIgnoreCase))
            {
                NotifyError(cpuDevice.ObjectGuid, Strings.ProjectConstraintsVerifier_RedundantProjectProfileError, Oem.GetString(Oem.Profiles.HalfClusterRedundancyProfile));
            }
            else if (string.IsNullOrEmpty(profileName) || !Oem.Profiles.ContainsProfile(profileName))
            {
                NotifyError(cpuDevice.ObjectGuid, Strings.ProjectConstraintsVerifier_ProfileDoesNotExistError);
            }
        }

        private static void VerifyIntervalProfinetIoTask(ITaskObject taskObject, IFinder finder)
        {
            // When any OEM rule applies, the interval is left to the generic check in
            // VerifyTaskFields, so for a Profinet IO task only one of the two interval checks can
            // report.
            if (Deps.SupportsOemProfinetIntervalRules.Any(rule => rule.Execute(finder)))
            {
                return;
            }

            // An interval text that is not a plain integer ends the check without an error.
            if (!int.TryParse(taskObject.Interval, out int interval))
            {
                return;
            }

            var taskConfiguration = Oem.GetTaskConstraint("Profinet_IOTask");
            if (taskConfiguration == null)
            {
                return;
            }

            NumericTaskValue intervalTaskValue = taskConfiguration.GetInterval();

            // Values whose unit is µs are used as they are, and any other unit is multiplied by
            // 1000 before the comparison. For example, 4 with unit ms becomes 4000 and 4000 with
            // unit µs stays 4000, so both pass when DefaultValue is 4000.
            var taskIntervalInMilliseconds = string.Equals(taskObject.IntervalUnit, MicrosecondsUnit, StringComparison.OrdinalIgnoreCase) ? interval : interval * 1000;
            if (intervalTaskValue.DefaultValue != taskIntervalInMilliseconds)
            {
                // The message shows the default divided by 1000, so a default of 4000 appears as
                // 4.
                var defaultValue = intervalTaskValue.DefaultValue / 1_000;
                NotifyError(taskObject.MetaObject.ObjectGuid, Strings.ProjectProfileVerifier_TaskDefaultIntervalErrorOldsPlcs, taskObject.Name, defaultValue);
            }
        }

        private static void VerifyWatchDogProfinetIoTask(ITaskObject taskObject)
        {
            if (taskObject.Watchdog.Enabled)
            {
                NotifyError(taskObject.MetaObject.ObjectGuid, Strings.ProjectProfileVerifier_WatchDogError, taskObject.Name);
            }
        }

        private static string FormatValue(string value, string unit)
        {
            // The text is stripped first of a leading T# and then of a two-character ms or µs
            // suffix, so "T#10ms" becomes "10".
            if (value.StartsWith("t#", StringComparison.OrdinalIgnoreCase))
            {
                value = value.Substring(2);
            }

            if (value.EndsWith(MilisecondsUnit, StringComparison.OrdinalIgnoreCase) || value.EndsWith(MicrosecondsUnit, StringComparison.OrdinalIgnoreCase))
            {
                value = value.Substring(0, value.Length - 2);
            }

            // For a field whose unit is ms, three zeros are appended. "T#10ms" with unit ms gives
            // "10000", while with unit µs it stays "10". An empty result gets no zeros.
            value += unit == MilisecondsUnit && !string.IsNullOrWhiteSpace(value) ? "000" : string.Empty;
            return value;
        }

        private static string FormatValueToMessage(object value, bool hasUnit)
        {
            var strValue = Convert.ToString(value, CultureInfo.InvariantCulture);

            if (hasUnit)
            {
                // This reverses FormatValue for messages. A number longer than three digits loses
                // its last three digits and is shown in ms, so 10000 becomes "10ms". Three digits
                // or fewer, such as 500, are shown as "500µs".
                if (strValue.Length > 3)
                {
                    strValue = strValue.Substring(0, strValue.Length - 3);
                    strValue += MilisecondsUnit;
                }
                else
                {
                    strValue += MicrosecondsUnit;
                }
            }

            return strValue;
        }

        private static string GenerateAcceptedValues<T>(ITaskValue<T> taskValue, bool hasUnit)
        {
            string acceptedValues = string.Empty;

            // A read-only value accepts only its default, so the message names just that value.
            if (taskValue.IsReadOnly)
            {
                acceptedValues = string.Format(CultureInfo.InvariantCulture, Strings.ProjectProfileVerifier_EqualsTo, FormatValueToMessage(taskValue.DefaultValue, hasUnit));
            }
            else
            {
                // After the leading resource text, each discrete valid value and then each numeric
                // range adds one formatted fragment. A value with neither leaves the result empty.
                if (taskValue.ValidValues.Length > 0)
                {
                    acceptedValues = Strings.ProjectProfileVerifier_EqualsToWithoutParameter;
                    foreach (var value in taskValue.ValidValues)
                    {
                        acceptedValues += string.Format(CultureInfo.InvariantCulture, Strings.ProjectProfileVerifier_Or, FormatValueToMessage(value, hasUnit));
                    }
                }

                if (taskValue is NumericTaskValue numericTaskValue && numericTaskValue.ValidRanges.Length > 0)
                {
                    foreach (Range range in numericTaskValue.ValidRanges)
                    {
                        acceptedValues += string.Format(CultureInfo.InvariantCulture, Strings.ProjectProfileVerifier_Between, FormatValueToMessage(range.MinimumValue, hasUnit), FormatValueToMessage(range.MaximumValue, hasUnit));
                    }
                }

                // The last three characters of the assembled text are dropped when it is longer
                // than three. Which characters those are depends on the Or and Between resource
                // strings.
                if (acceptedValues.Length > 3)
                {
                    acceptedValues = acceptedValues.Substring(0, acceptedValues.Length - 3);
                }
            }

            return acceptedValues;
        }

        private static void VerifyTaskFields(ITaskObject taskObject, BaseTask taskConfiguration, IFinder finder)
        {
            if (taskConfiguration == null)
            {
                return;
            }

            var intervalValue = taskConfiguration.GetInterval();

            VerifyField(taskObject, Strings.ProjectProfileVerifier_Priority, taskConfiguration.Priority, taskObject.Priority, string.Empty);
            VerifyField(taskObject, Strings.ProjectProfileVerifier_KindOfTask, taskConfiguration.TaskType, taskObject.KindOf);

            var projectHandle = CodeObject.Stubber.ToStub(taskObject);
            // The interval check is skipped for a Fast profile only when the
            // NotCheckMainTaskForFastProfile option is on.
            bool skipTaskVerificationForFast = Deps.GetTargetProfileKindFrom.Execute(projectHandle) == TargetProfileKind.Fast
                                               && ConfigurationOptions.NotCheckMainTaskForFastProfile.Value;

            var supportsOemProfinetIntervalRules = Deps.SupportsOemProfinetIntervalRules.Any(rule => rule.Execute(finder));
            // A Profinet IO task without OEM interval rules has its interval checked by
            // VerifyIntervalProfinetIoTask instead, so it is excluded here.
            bool isSkipTaskProfinet = ProfinetHelper.IsProfinetIoTask(taskObject) && !supportsOemProfinetIntervalRules;

            if (!skipTaskVerificationForFast && !isSkipTaskProfinet)
            {
                VerifyField(taskObject, Strings.ProjectProfileVerifier_Interval, intervalValue, taskObject.Interval, taskObject.IntervalUnit);
            }

            // The watchdog sensitivity and enable checks run for every task, except MainTask in
            // any letter case when UnlockMainTaskWatchdog is set.
            if (!taskObject.Name.Equals("MainTask", StringComparison.OrdinalIgnoreCase) || !ConfigurationOptions.UnlockMainTaskWatchdog.Value)
            {
                VerifyField(taskObject, Strings.ProjectProfileVerifier_Sensitivity, taskConfiguration.WatchdogSensitivity, taskObject.Watchdog.Sensitivity, string.Empty);

                if (!taskConfiguration.WatchdogEnable.ValidadeValue(taskObject.Watchdog.Enabled))
                {
                    var currentValue = taskObject.Watchdog.Enabled ? Strings.ProjectProfileVerifier_Disabled : Strings.ProjectProfileVerifier_Enabled;
                    NotifyError(taskObject.MetaObject.ObjectGuid, Strings.ProjectProfileVerifier_InvalidFieldValue, Strings.ProjectProfileVerifier_Watchdog, taskObject.Name, currentValue);
                }
 
            }
        }

        /// <summary>
        /// Non-string values are passed through ToString with no unit, so FormatValue only strips
        /// the prefix and suffix and never appends zeros.
        /// </summary>
        private static void VerifyField<T>(ITaskObject taskObject, string fieldName, ITaskValue<T> taskValue, T value) 
            => VerifyField(taskObject, fieldName, taskValue, value.ToString(), string.Empty);

        private static void VerifyField<T>(ITaskObject taskObject, string fieldName, ITaskValue<T> taskValue, string value, string unit)
        {
            // Validation sees the normalised text. A non-empty unit also switches the
            // accepted-values message to ms/µs formatting.
            value = FormatValue(value, unit);
            if (!taskValue.ValidadeValue(value))
            {
                var fieldHasUnit = !string.IsNullOrEmpty(unit);
                NotifyError(taskObject.MetaObject.ObjectGuid, Strings.ProjectProfileVerifier_InvalidFieldValue, fieldName, taskObject.Name, GenerateAcceptedValues(taskValue, fieldHasUnit));
            }
        }

        /// <summary>
        /// Arguments are formatted with the invariant culture into the resource format and sent to
        /// the verifier stored by Verify.
        /// </summary>
        private static void NotifyError(Guid id, string format, params object[] args) 
            => _verifier.NotifyError(id, string.Format(CultureInfo.InvariantCulture, format, args));

        /// <summary>
        /// This is a deferred iterator: objects are read only while the caller enumerates, and a
        /// null container yields nothing.
        /// </summary>
        private static IEnumerable<ITaskObject> GetTasks(IMetaObjectStub taskContainer)
        {
            if (taskContainer != null)
            {
                foreach (var taskObjectGuid in taskContainer.SubObjectGuids)
                {
                    IMetaObject taskMetaObject = Deps.ObjectMgr.GetObjectToRead(taskContainer.ProjectHandle, taskObjectGuid);
                    var taskName = taskMetaObject.Name;

                    // Skips the Configuration entry and several internal task names. These
                    // comparisons are ordinal and case-sensitive, unlike the case-insensitive
                    // checks elsewhere in this class.
                    if (
                        string.CompareOrdinal(taskName, "Configuration") != 0 && 
                        !taskName.StartsWith("ATModbus", StringComparison.Ordinal) &&
                        !taskName.StartsWith("ATPid11efa6fa_", StringComparison.Ordinal) &&
                        !taskName.Equals("VISU_TASK", StringComparison.Ordinal) &&
                        !taskName.Equals("AlarmManagerTask", StringComparison.Ordinal) &&
                        !taskName.Equals("TrendRecordingTask", StringComparison.Ordinal)
                       )
                    {
                        yield return taskMetaObject.Object as ITaskObject;
                    }
                }
            }
        }
    }
}
