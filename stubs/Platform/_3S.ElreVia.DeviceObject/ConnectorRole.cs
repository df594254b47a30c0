// Stand-in for the host platform: the role of a connector: the parent side (master) or the child side of a connection.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public enum ConnectorRole
    {
        Master,
        Child
    }
}
