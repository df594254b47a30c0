namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Receive thresholds whose values equal the number in each member name.
    /// </summary>
    public enum UartRxThresholdEnum
    {
        RxThreshold1 = 1,
        RxThreshold4 = 4,
        RxThreshold8 = 8,
        RxThreshold14 = 14,
    }
}
