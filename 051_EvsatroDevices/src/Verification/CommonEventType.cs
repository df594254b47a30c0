namespace Evsatro.Devices.Verification
{
    public enum CommonEventType
    {
        /// <summary>
        /// Added is 0, so an event type left unset reads as Added.
        /// </summary>
        Added, Removed, Updated
    }
}
