namespace CdsObjectsHelper.Devices
{
    /// <summary>
    /// Parses setting strings of devices.
    /// </summary>
    public interface IValueParser
    {
        bool TryParseInt32(string value, out int result);
        bool TryParseBool(string value, out bool result);
    }
}
