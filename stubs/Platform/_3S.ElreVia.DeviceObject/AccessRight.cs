// Stand-in for the host platform: the read/write access of a parameter.
using System;

namespace _3S.ElreVia.DeviceObject
{
    [Flags]
    public enum AccessRight
    {
        None = 0,
        NoAccess = 0,
        Read = 1,
        ReadOnly = 1,
        Write = 2,
        ReadWrite = 3,

        /// <summary>The user may set the value in the editor.</summary>
        Settable = 4,
        arReadWrite = ReadWrite,
        readonly_ = ReadOnly
    }
}
