using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Devices
{
    /// <summary>
    /// Reads parameters of a device's connectors.
    /// </summary>
    public interface IParameterHelper
    {
        /// <summary>
        /// The parameter's value as a bool; defaultValue when the connector or the parameter is
        /// missing or the value is no bool.
        /// </summary>
        bool GetBoolValue(IConnector connector, long parameterId, bool defaultValue);
    }
}
