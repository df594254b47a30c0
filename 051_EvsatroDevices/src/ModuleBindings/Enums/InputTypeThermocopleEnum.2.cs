// NOTE:
// This enum bindings is linked to the values on the hardware, please do not change
namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Members carry explicit values so that reordering them cannot change the stored numbers.
    /// </summary>
    public enum InputTypeThermocopleEnum
    {
        NotConfigured = 0,

        J = 1,

        K = 2,

        B = 3,
        E = 4,
        T = 5,

        R = 6,

        S = 7,

        N = 8,
    }
}
