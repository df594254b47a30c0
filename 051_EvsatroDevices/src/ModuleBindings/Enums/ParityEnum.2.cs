namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Serial parity choices from ParityNone at 0 through ParitySpace at 4.
    /// </summary>
    public enum ParityEnum
    {
        ParityNone = 0,
        ParityOdd = 1,
        ParityEven = 2,
        ParityMark = 3,
        ParitySpace = 4,
    }
}
