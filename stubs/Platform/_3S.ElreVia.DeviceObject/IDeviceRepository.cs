// Stand-in for the host platform: the installed device descriptions, as the device model names
// them; the same repository as _3S.ElreVia.Core.Device.IDeviceRepository.
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceRepository : _3S.ElreVia.Core.Device.IDeviceRepository
    {
        IDeviceIdentification CreateDeviceIdentification(int type, string id, string version);

        IModuleIdentification CreateModuleIdentification(int type, string id, string version, string moduleId);

        /// <summary>The places the descriptions are installed in.</summary>
        IRepositorySource[] Sources { get; }
    }
}
