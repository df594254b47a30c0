/*
 * Input functions numbered 0 to 6, with NotUsed at 0 as the default value.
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
        HoldOnEdgeLoadMinPrsStop = 6,
    }
}
