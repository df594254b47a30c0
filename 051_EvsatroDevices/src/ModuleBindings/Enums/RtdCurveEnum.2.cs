namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Rtd curve standard, with AmericanStandard at 0 and EuropeanStandard at 1.
    /// </summary>
    public enum RtdCurveEnum
    {
        AmericanStandard = 0,
        EuropeanStandard = 1,
    }
}
