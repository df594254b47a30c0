namespace Evsatro.Devices.DeviceData
{
    /// <summary>
    /// Separate from RedundancyHelper.IsPowerSupplyRedundancyEnable, which counts supplies per
    /// rack.
    /// </summary>
    public interface IRedundantPowerSupply
    {
        /// <summary>
        /// Returns true if it is redundant, false otherwise
        /// </summary>
        bool IsRedundantPowerSupply { get; }
    }
}
