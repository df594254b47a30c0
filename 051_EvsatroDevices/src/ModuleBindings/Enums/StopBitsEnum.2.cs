namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Stop bits: 1 and 2 use their own count, while StopBits1_5 (1.5) is value 3.
    /// </summary>
    public enum StopBitsEnum
    {
        StopBits1 = 1,
        StopBits2 = 2,
        StopBits1_5 = 3,
    }
}
