namespace Evsatro.Utilities
{
    using System;

    /// <summary>
    /// Generic constants common to both application models, that is, with and
    /// without Redundancy.
    /// </summary>
    public static class ProjectCommonConstants
    {
        /// <summary>
        /// System GVL folder name.
        /// </summary>
        public const string SystemGvlsFolderName = "SystemGVLs";

        /// <summary>
        /// User GVL folder name.
        /// </summary>
        public const string UserGvlsFolderName = "UserGVLs";

        /// <summary>
        /// System POU folder name.
        /// </summary>
        public const string SystemPousFolderName = "SystemPOUs";

        /// <summary>
        /// User POU folder name.
        /// </summary>
        public const string UserPousFolderName = "UserPOUs";

        /// <summary>
        /// Active Program name.
        /// </summary>
        public const string ActivePrg = "ActivePrg";

        /// <summary>
        /// User Protected Program name.
        /// </summary>
        public const string UserProtPrg = "UserProtPrg";

        /// <summary>
        /// Function Block utilized by GVLVFINIT to read VFinit file contents.
        /// </summary>
        public const string FunctionBlockVFinit = "FB_Execute_All_VFinit";

        /// <summary>
        /// The program utilized by the FBVFinit to read and load VF files.
        /// </summary>
        public const string GvlVFInit = "GvlVFInit";

        /// <summary>
        /// The name of AlarmManagerTask.
        /// </summary>
        public const string AlarmManagerTaskName = "AlarmManagerTask";

        /// <summary>
        ///  The name of TrendRecordingTask.
        /// </summary>
        public const string TrendRecordingTaskName = "TrendRecordingTask";

        /// <summary>
        /// The name of AlarmPrg.
        /// </summary>
        public const string AlarmPrg = "AlarmPrg";

        /// <summary>
        /// Configuration Task.
        /// </summary>
        public const string ConfigurationTaskName = "Configuration";

        /// <summary>
        /// Visualization Task
        /// </summary>
        public const string VisualizationTaskName = "VISU_TASK";

        /// <summary>
        /// Cyclic Task program
        /// </summary>
        public const string EngineeringPrg = "EngineeringPrg";

        /// <summary>
        /// Main program name
        /// </summary>
        public const string MainPrg = "MainPrg";

        /// <summary>
        /// Name ModbusTaskPrefix.
        /// </summary>
        public const string ModbusTaskPrefix = "ATModbus";

        /// <summary>
        /// Programm for the Non Skipped tasks.
        /// </summary>
        public const string NonSkippedPrg = "NonSkippedPrg";

        /// <summary>
        /// Nom Skipped protected program.
        /// </summary>
        public const string NonSkippedProtPrg = "NonSkippedProtPrg";

        /// <summary>
        /// Name PidTaskPrefix.
        /// </summary>
        public const string PidTaskPrefix = "ATPid11efa6fa_";

        /// <summary>
        /// Protected program for the skipped task.
        /// </summary>
        public const string ProtPrg = "ProtPrg";

        /// <summary>
        /// Protected task.
        /// </summary>
        public const string ProtTask = "ProtTask";

        /// <summary>
        /// Start Program option supported by Evsatro.
        /// </summary>
        public const string StartPrg = "StartPrg";

        /// <summary>
        /// Sets the default value for the task watchdog time.
        /// </summary>
        public const string TaskDefaultValueWatchdog = "1000";

        /// <summary>
        /// Sets the default value for the task watchdog time in (ms, s, min).
        /// </summary>
        public const string TaskDefaultValueUnitWatchdog = "ms";

        /// <summary>
        /// User program indicated in the program list for execution.
        /// </summary>
        public const string UserPrg = "UserPrg";

        /// <summary>
        /// Special Variables program name.
        /// </summary>
        public const string SpecialVariablesPrg = "SpecialVariablesPrg";

        /// <summary>
        /// Special Variables program name (under Activation of redundancy).
        /// </summary>
        public const string SpecialVariablesRedundantPrg = "SpecialVariablesRedundantPrg";

        /// <summary>
        /// Gets The new GVL SpecialVariables GUID.
        /// </summary>
        public static Guid SpecialVariablesGvlGuid
        {
            // A fresh Guid is parsed on every read; the value itself never changes.
            get
            {
                return new Guid("23D87E5E-B4C2-4ED9-A926-1ED3D1ECFB66");
            }
        }

        /// <summary>
        /// Old user program GUID.
        /// </summary>
        [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
        public static Guid UserPrgGuid { get; } = new Guid("a7f200ae-e47f-4a40-a5b9-9bb8357de529");

        /// <summary>
        /// Old start program GUID.
        /// </summary>
        [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
        public static Guid StartPrgGuid { get; } = new Guid("633f1fa4-6315-4940-a583-af858d78c03e");

        /// <summary>
        /// Old main program GUID.
        /// </summary>
        [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
        public static Guid MainPrgGuid { get; } = new Guid("4971cc52-d463-4750-a418-33668198bb38");
    }
}
