/*
 * Wraps a task definition and exposes its settings as read-only properties. Each read turns a raw
 * value field into a new typed value wrapper. GetInterval is the only member with logic: it may
 * replace the stored interval default with a value from the active PLC device's target settings
 * before wrapping it.
 */
using System.Globalization;
using CodeObject;
using CodeBase.Customization.Serializable;
using CodeBase.Extensions;
using _3S.ElreVia.TaskConfig;

namespace CodeBase.Customization
{
    /// <summary>
    /// Provides a wrapper for the OemBaseTask object
    /// </summary>
    public class BaseTask
    {
        /// <summary>
        /// GetInterval writes into this object's Interval default, so the change is visible to
        /// anything else holding the same task object.
        /// </summary>
        private OemBaseTask _task;

        internal BaseTask(OemBaseTask task)
        {
            _task = task;
        }

        /// <summary>
        /// Task name.
        /// </summary>
        public string TaskName
        {
            get { return _task.TaskName; }
        }

        /// <summary>
        /// Program name.
        /// </summary>
        public string ProgramName
        {
            get { return _task.ProgramName; }
        }

        /// <summary>
        /// Task priority.
        /// </summary>
        public NumericTaskValue Priority
        {
            get { return new NumericTaskValue(_task.Priority); }
        }

        /// <summary>
        /// Task type.
        /// </summary>
        public TaskType TaskType
        {
            get { return new TaskType(_task.KindOfTask); }
        }

        /// <summary>
        /// Task external.
        /// </summary>
        public StringTaskValue ExternalEvent
        {
            get { return new StringTaskValue(_task.ExternalEvent); }
        }

        /// <summary>
        /// Watchdog enabled.
        /// </summary>
        public BooleanTaskValue WatchdogEnable
        {
            get { return new BooleanTaskValue(_task.WatchdogEnable); }
        }

        /// <summary>
        /// Watchdog time value.
        /// </summary>
        public NumericTaskValue WatchdogTime
        {
            get { return new NumericTaskValue(_task.WatchdogTime); }
        }

        /// <summary>
        /// Watchdog sensitivity.
        /// </summary>
        public NumericTaskValue WatchdogSensitivity
        {
            get { return new NumericTaskValue(_task.WatchdogSensitivity); }
        }

        /// <summary>
        /// Only one instance of a POU linked to this task.
        /// </summary>
        public bool? OnlyOnePou
        {
            get { return _task.OnlyOnePou; }
        }

        /// <summary>
        /// Interval value
        /// </summary>
        /// <returns></returns>
        public NumericTaskValue GetInterval()
        {
            // Freewheeling tasks skip the device lookup and return the stored interval as it is.
            if (TaskType.DefaultValue == KindOfTask.Freewheeling)
            {
                return new NumericTaskValue(_task.Interval);
            }

            // The PLC device is taken from the primary project's active application; if there is
            // none, the stored interval is used unchanged.
            var plcDevice = Finder.GetPlcDeviceFrom(Finder.GetActiveApplication(AP.Projects.PrimaryProject));
            if (plcDevice == null)
            {
                return new NumericTaskValue(_task.Interval);
            }

            // The null-conditional yields a null identification when the device object cannot be
            // obtained.
            var deviceId = plcDevice.To<_3S.ElreVia.DeviceObject.IDeviceObject>(false)?.DeviceIdentification;
            var targetSettings = AP.Deps.TargetSettingsMgr.Settings.GetTargetSettingsById(deviceId);
            // Only a task named exactly "MainTask" takes the target-setting override. The stored
            // default is passed as the fallback, so a target without the setting keeps it. That
            // default must therefore parse as an invariant-culture integer.
            if (targetSettings != null && _task.TaskName == "MainTask")
            {
                int valueFromTargetSetting = targetSettings.GetSettingValue(
                    "mastertool_configuration\\main_task_default_interval",
                    int.Parse(_task.Interval.Default, CultureInfo.InvariantCulture));

                // The target value is written back before wrapping. For example, a stored "10" and
                // a target setting of 20 leave Default as "20" for this and every later read.
                _task.Interval.Default = valueFromTargetSetting.ToString(CultureInfo.InvariantCulture);
            }

            return new NumericTaskValue(_task.Interval);
        }
    }
}
