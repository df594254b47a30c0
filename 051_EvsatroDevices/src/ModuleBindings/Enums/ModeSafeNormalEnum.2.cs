namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Mode selection with NormalMode at 0, the default, and SafeMode at 1.
    /// </summary>
    public enum ModeSafeNormalEnum
    {
        NormalMode = 0,
        SafeMode = 1,
    }
}
