namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Transient detection method: Disabled at 0, then Comparison or DigitalInput.
    /// </summary>
    public enum TransientsDetectionEnum
    {
        Disabled = 0,
        Comparison = 1,
        DigitalInput = 2
    }
}
