/*
 * Rtd input types with explicit values 0 to 7, so reordering the members keeps their numbers.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum InputTypeRtdEnum
    {
        NotConfigured = 0,
        R400 = 1,
        PT100A = 2,
        PT100E = 3,
        NI100 = 4,
        R4000 = 5,
        PT1000A = 6,
        PT1000E = 7,
    }
}
