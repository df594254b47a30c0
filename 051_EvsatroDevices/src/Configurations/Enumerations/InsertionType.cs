namespace Evsatro.Devices.Configurations.Enumerations
{
    /// <summary>
    /// Where a module goes in a rack when no slot number is given (written from its caller, 048's
    /// MoveDeviceRemotelyCommand, which passes it as a slot number).
    /// </summary>
    public enum InsertionType
    {
        /// <summary>The last position. No file gives its number: the one chosen is no slot number (slots count from 0).</summary>
        LastPosition = -1
    }
}
