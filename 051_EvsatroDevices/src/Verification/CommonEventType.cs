namespace Evsatro.Devices.Verification
{
    public enum CommonEventType
    {
        /// <summary>
        /// Added is 0, so an event type left unset reads as Added.
        /// </summary>
        Added, Removed, Updated,

        /// <summary>
        /// A device was inserted into or removed from the diagram (told by the diagram editor).
        /// </summary>
        DeviceInserted, DeviceRemoved
    }
}
