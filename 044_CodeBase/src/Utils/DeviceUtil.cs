using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.Utils
{
    /// <summary>Reads the parameters of a device object: its own set and the host sets of its connectors.</summary>
    public static class DeviceUtil
    {
        public static IEnumerable<IParameter> GetParameters(IDeviceObject deviceObject)
        {
            if (deviceObject is IDeviceObject5 device && device.DeviceParameterSet != null)
            {
                foreach (IParameter parameter in device.DeviceParameterSet)
                {
                    yield return parameter;
                }
            }

            foreach (IConnector connector in deviceObject.Connectors)
            {
                foreach (IParameter parameter in connector.HostParameterSet)
                {
                    yield return parameter;
                }
            }
        }

        /// <summary>The parameters that are I/O channels (any channel type but none).</summary>
        public static IEnumerable<IParameter> GetIoParameters(IDeviceObject deviceObject)
        {
            return GetParameters(deviceObject).Where(parameter => parameter.ChannelType != ChannelType.None);
        }
    }
}
