namespace Evsatro.CYTATRO
{
    /// <summary>
    /// Cytatro helper constants
    /// </summary>
    public static class CytatroConstants
    {
        /// <summary>
        /// The name of the OEM defined SettingsTable xml section
        /// </summary>
        public static string OemSection = "Cytatro.Plugin";

        /// <summary>
        /// The name of the key for the OEM/site defined setting that specifies if
        /// the user is allowed to configure the tasks
        /// </summary>
        public static string AllowCreateTaskConfigurationKey = "TaskConfigurationController.AllowCreateTaskConfigurationKey";
    }
}
