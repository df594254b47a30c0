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

        /// <summary>The parameter's value as an int; false without connector or parameter or when the value is no int.</summary>
        bool TryGetInt32Value(IConnector connector, long parameterId, out int value);

        /// <summary>The parameter's value as an int; defaultValue when TryGetInt32Value gives none.</summary>
        int GetInt32Value(IConnector connector, long parameterId, int defaultValue);

        /// <summary>Sets the parameter's value to the int (invariant text); false without connector or parameter.</summary>
        bool TrySetInt32Value(int value, IConnector connector, long parameterId);

        /// <summary>The parameter's value as a bool; false without connector or parameter or when the value is no bool.</summary>
        bool TryGetBoolValue(IConnector connector, long parameterId, out bool value);
    }
}
