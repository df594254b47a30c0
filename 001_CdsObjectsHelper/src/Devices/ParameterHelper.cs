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
    }
}
