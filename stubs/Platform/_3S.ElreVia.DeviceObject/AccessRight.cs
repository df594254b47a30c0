// Stand-in for the host platform: the access right of a parameter online and offline.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public enum AccessRight
    {
        None,
        Read,
        Write,
        ReadWrite
    }
}
