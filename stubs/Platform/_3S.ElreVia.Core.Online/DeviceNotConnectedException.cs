// Stand-in for the host platform: the exception an online operation throws when the device is not connected.
using System;

namespace _3S.ElreVia.Core.Online
{
    public class DeviceNotConnectedException : Exception
    {
        public DeviceNotConnectedException()
            : base("The device is not connected.")
        {
        }

        public DeviceNotConnectedException(string stMessage)
            : base(stMessage)
        {
        }
    }
}
