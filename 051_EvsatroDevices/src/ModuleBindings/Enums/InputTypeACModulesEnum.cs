namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// M-Load Control Module signal types 
    /// </summary>
    public enum InputTypeACModulesEnum
    {
        /// <summary>
        /// Not configured
        /// </summary>
        NotConfigured = 0,

        /// <summary>
        /// Voltage 0 - 300 Vac rms
        /// </summary>
        VoltageZeroToThreeHundredVacRms = 10,

        /// <summary>
        /// Current 0 - 5 Aac
        /// </summary>
        CurrentZeroToFive = 110
    }

}
