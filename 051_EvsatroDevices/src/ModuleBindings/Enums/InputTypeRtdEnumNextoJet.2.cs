namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Follows the implicit numbering of InputTypeRtdEnumExtended up to NI1000 at 15, then omits 16
    /// so that R10000 keeps 17.
    /// </summary>
    public enum InputTypeRtdEnumNextoJet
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
        R10000 = 17,
    }
}
