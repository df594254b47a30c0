// Stand-in for the host platform: the gateways of the online manager, added and removed by name
// and driver, and the gateway drivers installed (none are installed with this stand-in).
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineManager
    {
        /// <summary>The gateway drivers installed.</summary>
        public List<IGatewayDriver> GatewayDrivers { get; } = new List<IGatewayDriver>();

        public IGateway[] GetGateways() => Gateways.ToArray<IGateway>();

        public IGatewayDriver[] GetGatewayDrivers() => GatewayDrivers.ToArray();

        public IGatewayDriver GetGatewayDriver(Guid driverGuid) => GatewayDrivers.FirstOrDefault(driver => driver.DriverGuid == driverGuid);

        public IGateway AddGateway(string name, Guid driverGuid, IGatewayParams driverParameters)
        {
            var gateway = new Gateway { Name = name, DriverGuid = driverGuid };
            foreach (int id in driverParameters.Ids)
            {
                gateway[id] = driverParameters[id];
            }

            Gateways.Add(gateway);
            return gateway;
        }

        public void RemoveGateway(Guid gatewayGuid) => Gateways.RemoveAll(gateway => gateway.GatewayGuid == gatewayGuid);
    }
}
