using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace CodeObject
{
    /// <summary>
    /// A kind of device: tells whether an identification or an object belongs to it.
    /// </summary>
    public interface IDeviceLook
    {
        bool IsDevice(IDeviceIdentification deviceIdentification);

        bool IsDevice(IMetaObjectStub stub);
    }
}
