/*
 * Picks the input edge that triggers an event, or NoEvent at 0. Rising edges take odd values and
 * falling edges even ones, and no member takes 5.
 */
namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum EventSourceEnum
    {
        NoEvent = 0,
        I0RisingEdge = 1,
        I0FallingEdge = 2,
        I1RisingEdge = 3,
        I1FallingEdge = 4,
        I2FallingEdge = 6,
        I5RisingEdge = 7,
        I5FallingEdge = 8,
        I6RisingEdge = 9,
        I6FallingEdge = 10,
        I12RisingEdge = 11,
        I12FallingEdge = 12,
    }
}
