namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Short-named temperature units, C at 0 and F at 1, matching TemperatureUnitEnum.
    /// </summary>
    public enum TemperatureUnitCompactEnum
    {
        C = 0,
        F = 1,
    }
}
