/*
 * Names HART channel signal types with fixed numbers 0, 3, 4 and 6, leaving gaps between them.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum IOTypeHart
    {
        NotConfigured = 0,
        Current0to20mA = 3,
        Current4to20mA = 4,
        Current4to20mAHart = 6
    }
}
