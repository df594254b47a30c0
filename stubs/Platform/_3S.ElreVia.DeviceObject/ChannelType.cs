// Stand-in for the host platform: the I/O direction of a parameter.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public enum ChannelType
    {
        None,
        Input,
        Output,
        Read,
        Write
    }
}
