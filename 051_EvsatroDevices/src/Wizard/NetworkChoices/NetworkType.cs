namespace Evsatro.Devices.Wizard.NetworkChoices
{
    /// <summary>
    /// Network Type
    /// </summary>
    public enum NetworkType
    {
        /// <summary>
        /// Single
        /// </summary>
        Single = 0,

        /// <summary>
        /// Single Failure Disable
        /// </summary>
        SingleFailureDisable = 1,

        /// <summary>
        /// Single Failure Enable
        /// </summary>
        SingleFailureEnable = 2,

        /// <summary>
        /// Redundant
        /// </summary>
        Redundant = 3,

        /// <summary>
        /// Redundant Failure Disable
        /// </summary>
        RedundantFailureDisable = 4,

        /// <summary>
        /// Redundant Failure Enable
        /// </summary>
        RedundantFailureEnable = 5
    }
}
