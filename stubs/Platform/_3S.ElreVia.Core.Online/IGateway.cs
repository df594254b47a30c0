// Stand-in for the host platform: a gateway of the online manager and its driver's parameters
// (address, port, ...), and a gateway the online manager holds.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public interface IGateway
    {
        IGatewayParams DriverParameters { get; }
    }

    public interface IGatewayParams
    {
        object this[int index] { get; }
    }

    public class Gateway : IGateway, IGatewayParams
    {
        public Guid GatewayGuid { get; set; } = Guid.NewGuid();

        public List<object> Parameters { get; } = new List<object>();

        public IGatewayParams DriverParameters => this;

        public object this[int index] => Parameters[index];
    }
}
