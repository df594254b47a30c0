namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Temperature units where DegreeCelcius is 0, the default, and DegreeFahrenheit is 1.
    /// </summary>
    public enum TemperatureUnitEnum
    {
        DegreeCelcius = 0,
        DegreeFahrenheit = 1,
    }
}
