namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Operating modes Mode0 to Mode4, each value equal to its digit.
    /// </summary>
    public enum OperatingModeEnum
    {
        Mode0 = 0,
        Mode1 = 1,
        Mode2 = 2,
        Mode3 = 3,
        Mode4 = 4,
    }
}
