namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Implicit values run 0 to 4, then PT1000A and PT1000E are pinned at 9 and 10, matching the
    /// extended list.
    /// </summary>
    public enum InputTypeRtdEnumNextoXpress
    {
        NotConfigured,
        R400,
        R4000,
        PT100A,
        PT100E,
        PT1000A = 9,
        PT1000E = 10,
    }
}
