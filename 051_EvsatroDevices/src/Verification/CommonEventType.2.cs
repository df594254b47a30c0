namespace Evsatro.Devices.Verification
{
    /// <summary>
    /// Indicates what kind of event occurred
    /// </summary>
    public enum CommonEventType
    {
        /// <summary>
        /// Object was added to project
        /// </summary>
        Added,

        /// <summary>
        /// Object was removed from project
        /// </summary>
        Removed,

        /// <summary>
        /// Object was changed in project
        /// </summary>
        Updated
    }
}
