// Stand-in for the host platform: a connector of a device: its module type, role, parameters and adapters.
using System;
using System.Collections.Generic;
using System.Collections;

namespace _3S.ElreVia.DeviceObject
{
    public class Connector : IConnector
    {
        public Connector(int moduleType, ConnectorRole role)
        {
            ModuleType = moduleType;
            ConnectorRole = role;
        }

        public int ModuleType { get; }

        public ConnectorRole ConnectorRole { get; }

        public IParameterSet HostParameterSet { get; } = new ParameterSet();

        public List<IAdapter> AdapterList { get; } = new List<IAdapter>();

        public IEnumerable Adapters => AdapterList;
    }
}
