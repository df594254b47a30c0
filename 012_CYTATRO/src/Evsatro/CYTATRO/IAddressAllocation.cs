using _3S.ElreVia.Core.Device;

namespace Evsatro.CYTATRO
{
    /// <summary>
    /// A service that tells the EtherCAT address allocation which devices to leave out when the
    /// next free IEC addresses are read.
    /// </summary>
    public interface IAddressAllocation
    {
        /// <summary>True when the addresses of devices of this identification are not counted.</summary>
        bool IsIgnoreForReadingAddress(IDeviceIdentification deviceIndentification);
    }
}
