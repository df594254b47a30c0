namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Mixed module - Expansion
    /// </summary>
    public enum EventSourceEnum
    {
        /// <summary>
        /// No event
        /// </summary>
        NoEvent,

        /// <summary>
        /// I0 rising edge
        /// </summary>
        I0RisingEdge,

        /// <summary>
        /// I0 falling edge
        /// </summary>
        I0FallingEdge,

        /// <summary>
        /// I1 rising edge
        /// </summary>
        I1RisingEdge,

        /// <summary>
        /// I1 falling edge
        /// </summary>
        I1FallingEdge,

        /// <summary>
        /// I2 falling edge
        /// </summary>
        I2FallingEdge = 6,

        /// <summary>
        /// I5 rising edge
        /// </summary>
        I5RisingEdge,

        /// <summary>
        /// I5 falling edge
        /// </summary>
        I5FallingEdge,

        /// <summary>
        /// I6 rising edge
        /// </summary>
        I6RisingEdge,

        /// <summary>
        /// I6 falling edge
        /// </summary>
        I6FallingEdge,

        /// <summary>
        /// I12 rising edge
        /// </summary>
        I12RisingEdge,

        /// <summary>
        /// I12 falling edge
        /// </summary>
        I12FallingEdge
    }

}
