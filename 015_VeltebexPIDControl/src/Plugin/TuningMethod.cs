/*
 * Two tuning method choices, with fixed integer values 0 and 1.
 */
using _3S.ElreVia;

namespace Veltebex.PIDControl.Plugin
{
  public enum TuningMethod
  {
    PURESTAT = 0,
    POLYSTAT = 1,
  }
}
