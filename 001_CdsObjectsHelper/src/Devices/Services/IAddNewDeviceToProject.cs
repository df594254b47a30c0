using _3S.ElreVia.Core.Device;
using CodeObject;
using DeviceService;

namespace CdsObjectsHelper.Devices.Services
{
    /// <summary>
    /// Adds a device under the parent, found by criteria or by its identification.
    /// </summary>
    public interface IAddNewDeviceToProject
    {
        ObjectRef Execute(ObjectRef parentRef, string deviceName, MatchDeviceCriteria matchDeviceCriteria);

        ObjectRef Execute(ObjectRef parentRef, string deviceName, IDeviceIdentification deviceIdentification);
    }
}
