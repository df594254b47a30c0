namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Values are implicit, from 0 for NotConfigured up to 17 for R10000, so inserting or
    /// reordering a member shifts every later value.
    /// </summary>
    public enum InputTypeRtdEnumExtended
    {
        NotConfigured,
        R400,
        R4000,
        PT100A,
        PT100E,
        PT200A,
        PT200E,
        PT500A,
        PT500E,
        PT1000A,
        PT1000E,
        NI100,
        NI120,
        NI200,
        NI500,
        NI1000,
        CU10,
        R10000,
    }
}
