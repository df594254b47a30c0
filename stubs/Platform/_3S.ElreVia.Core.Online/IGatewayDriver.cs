// Stand-in for the host platform: a gateway driver (the kind of connection a gateway uses) and the
// parameter set a new gateway of it starts with.
using System;

namespace _3S.ElreVia.Core.Online
{
    public interface IGatewayDriver
    {
        Guid DriverGuid { get; }

        IGatewayParams CreateParams();
    }

    public interface IGatewayDriver2 : IGatewayDriver
    {
    }
}
