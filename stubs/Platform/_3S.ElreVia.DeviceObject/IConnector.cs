// Stand-in for the host platform: a connector of a device and its parameters.
using System.Collections;

namespace _3S.ElreVia.DeviceObject
{
    public interface IConnector
    {
        IParameterSet HostParameterSet { get; }
    }

    public interface IConnectorCollection : IEnumerable
    {
    }

    public interface IExplicitConnector : _3S.ElreVia.Core.Objects.IObject
    {
    }
}
