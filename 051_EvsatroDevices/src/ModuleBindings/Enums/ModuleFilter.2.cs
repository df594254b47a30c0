namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Filter times numbered 0 to 4 in ascending order; T0_5ms reads as 0.5 ms.
    /// </summary>
    public enum ModuleFilter
    {
        T0_5ms = 0,
        T2ms = 1,
        T10ms = 2,
        T50ms = 3,
        T100ms = 4,
    }
}
