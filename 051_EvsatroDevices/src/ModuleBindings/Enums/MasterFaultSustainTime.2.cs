namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Disable is 0. From T300ms on, the stored numbers no longer match the named milliseconds, so
    /// convert by member rather than by arithmetic.
    /// </summary>
    public enum MasterFaultSustainTime
    {
        Disable = 0,
        T10ms = 10,
        T30ms = 30,
        T50ms = 50,
        T100ms = 100,
        T300ms = 131,
        T500ms = 133,
        T1s = 138,
        T3s = 158,
        T5s = 178,
        T10s = 228,
    }
}
