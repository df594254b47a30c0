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

        /// <summary>The connector's parameter of the id; null without connector or parameter.</summary>
        IParameter GetParameter(IConnector connector, long parameterId);

        /// <summary>Sets the parameter's value; false without connector or parameter.</summary>
        bool TrySetValue(string value, IConnector connector, long parameterId);
    }
}
