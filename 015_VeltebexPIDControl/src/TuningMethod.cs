/*
 * Tuning method choices, PURESTAT = 0 and POLYSTAT = 1.
 */
namespace Veltebex.PIDControl
{
    public enum TuningMethod
    {
        PURESTAT = 0,
        POLYSTAT = 1
    }
}
