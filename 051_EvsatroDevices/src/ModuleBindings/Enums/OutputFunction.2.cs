namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Output functions 0 to 4 comparing a counter against C1 and C2; NotUsed is 0.
    /// </summary>
    public enum OutputFunction
    {
        NotUsed = 0,
        SetWhenCounterAboveC1 = 1,
        SetWhenCounterUnderC2 = 2,
        SetWhenCounterAboveC1UnderC2 = 3,
        T2msPulseWhenCounterEqualsC1 = 4,
    }
}
