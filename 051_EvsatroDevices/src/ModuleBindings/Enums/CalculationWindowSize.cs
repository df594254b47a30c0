/*
 * Each value equals its cycle count, except ZeroFiveCycles, which is 0.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum CalculationWindowSize
    {
        ZeroFiveCycles = 0,
        OneCycle = 1,
        TwoCycles = 2,
        FourCycles = 4,
        EightCycles = 8,
        TenCycles = 10,
        TwelveCycles = 12
    }
}
