namespace Evsatro.DiagramEditor.Wizard.TargetProfile
{
    /// <summary>
    /// Values are stored as numbers, so the numbers must stay as they are.
    /// </summary>
    public enum TargetProfileKind
    {
        /// <summary>
        /// The default value when no IoT profile was set.
        /// </summary>
        None = 0,
        
        /// <summary>
        /// A IoT profile that has a slow runtime.
        /// </summary>
        Process = 1,

        /// <summary>
        /// A IoT profile that has a fast runtime.
        /// </summary>
        Fast = 2,

        /// <summary>
        /// A IoT profile that doesn't exist.
        /// </summary>
        Unknown = 3,

        /// <summary>
        /// The plain Codesys kind, where no task configuration is created (its number was chosen).
        /// </summary>
        Codesys = 4,
    }
}
