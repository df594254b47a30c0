namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Two-state switch where Off is 0, the default, and On is 1.
    /// </summary>
    public enum OnOffEnum
    {
        Off = 0,
        On = 1
    }
}
