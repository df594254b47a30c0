/*
 * Module filter times are numbered 0 to 4 by declaration order, shortest first.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum ModuleFilter
    {
        T0_5ms,
        T2ms,
        T10ms,
        T50ms,
        T100ms,
    }
}
