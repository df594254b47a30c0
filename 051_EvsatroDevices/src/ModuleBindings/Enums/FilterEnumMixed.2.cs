/*
 * Combined filter and update-time choices whose declaration order differs from their numeric
 * values.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum FilterEnumMixed
    {
        F60Hz_UpdateTime580ms = 2,
        F122Hz_UpdateTime100ms = 0,
        F780Hz_UpdateTime25ms = 1,
    }
}
