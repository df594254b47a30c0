namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Serial mode where ExtendedMode is 0, the default, and NormalMode is 1.
    /// </summary>
    public enum SerialModeEnum
    {
        ExtendedMode = 0,
        NormalMode = 1,
    }
}
