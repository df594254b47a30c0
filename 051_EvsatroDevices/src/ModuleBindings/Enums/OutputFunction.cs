/*
 * Counter output functions are numbered 0 to 4 by declaration order, with NotUsed as 0.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum OutputFunction
    {
        NotUsed,
        SetWhenCounterAboveC1,
        SetWhenCounterUnderC2,
        SetWhenCounterAboveC1UnderC2,
        T2msPulseWhenCounterEqualsC1,
    }
}
