/*
 * Counter input functions carry explicit numbers 0 to 6, so their values do not depend on member
 * order.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum InputFunction
    {
        NotUsed = 0,
        DisableCounting = 1,
        ResetOnEdge = 2,
        MinPrsOnEdge = 3,
        HoldOnEdge = 4,
        HoldOnEdgeLoadMinPrs = 5,
        HoldOnEdgeLoadMinPrsStop = 6
    }
}
