/*
 * Reads and writes the host parameter values of a connector by parameter id. Every access first
 * checks that the connector exists and that its host parameter set contains the id. A missing
 * parameter gives the caller's default, null or false instead of an exception. Values are stored
 * as strings: reads go through the shared value parser, and integer writes are formatted with the
 * invariant culture.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Devices
{
    [TypeGuid("{a6034bcb-436d-4b94-83aa-283ec454995a}")]
    internal class ParameterHelper : IParameterHelper
    {
        public bool GetBoolValue(IConnector connector, long parameterId, bool defaultValue)
        {
            if (connector == null || !connector.HostParameterSet.Contains(parameterId))
                return defaultValue;
            var value = connector.HostParameterSet.GetParameter(parameterId).Value;
            // Unparsable text also falls back to the default, so the default stands alike for a
            // missing connector, a missing parameter and bad text.
            return AP.Deps.ValueParser.TryParseBool(value, out var result) ? result : defaultValue;
        }

        public IParameter GetParameter(IConnector connector, long parameterId)
        {
            if (connector == null || !connector.HostParameterSet.Contains(parameterId))
                return null;
            return connector.HostParameterSet.GetParameter(parameterId);
        }

        public bool TrySetValue(string value, IConnector connector, long parameterId)
        {
            var parameter = GetParameter(connector, parameterId);
            if (parameter == null)
                return false;
            parameter.Value = value;
            return true;
        }

        public bool TryGetInt32Value(IConnector connector, long parameterId, out int value)
        {
            var parameter = GetParameter(connector, parameterId);
            // The out value starts at 0, so a missing parameter returns false with 0.
            value = 0;
            return parameter != null && AP.Deps.ValueParser.TryParseInt32(parameter.Value, out value);
        }

        public int GetInt32Value(IConnector connector, long parameterId, int defaultValue)
        {
            return TryGetInt32Value(connector, parameterId, out var value) ? value : defaultValue;
        }

        public bool TrySetInt32Value(int value, IConnector connector, long parameterId)
        {
            // Invariant formatting keeps the text the same under every culture; for example, -1234
            // is written as "-1234" whatever negative sign the current culture uses.
            return TrySetValue(value.ToString(System.Globalization.CultureInfo.InvariantCulture), connector, parameterId);
        }

        public bool TryGetBoolValue(IConnector connector, long parameterId, out bool value)
        {
            var parameter = GetParameter(connector, parameterId);
            // As with integers, the out value is false when the parameter is missing.
            value = false;
            return parameter != null && AP.Deps.ValueParser.TryParseBool(parameter.Value, out value);
        }
    }
}
