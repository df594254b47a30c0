// Stand-in for the host platform: the online device that tells the identification of the target
// it is connected to.
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineDevice11 : IOnlineDevice10
    {
        /// <summary>The identification of the target; null for a device the projects do not hold.</summary>
        IDeviceIdentification GetTargetIdent(out string stName, out string stVendor, out string stDescription);
    }
}
