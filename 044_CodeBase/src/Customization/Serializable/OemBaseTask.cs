/*
 * Plain settable properties shared by the task entries of the customization. There is no logic
 * here, so values are only what a reader or deserializer assigns, and unset ones stay null.
 */
namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// The settings common to the customized tasks.
    /// </summary>
    public class OemBaseTask
    {
        public string TaskName { get; set; }

        public string ProgramName { get; set; }

        public OemValue Priority { get; set; }

        public OemValue KindOfTask { get; set; }

        public OemValue ExternalEvent { get; set; }

        public OemValue WatchdogEnable { get; set; }

        public OemValue WatchdogTime { get; set; }

        public OemValue WatchdogSensitivity { get; set; }

        public OemValue Interval { get; set; }

        public bool? OnlyOnePou { get; set; }
    }
}
