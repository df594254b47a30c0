/*
 * Declares device checks: reading the device identification of a stub, and testing an
 * identification or a stub against a type and any of several ids.
 */
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Devices
{
    public interface IDevicer
    {
        IDeviceIdentification GetDeviceIdentification(IMetaObjectStub stub);

        bool IsDevice(IDeviceIdentification deviceIdentification, int type, params string[] ids);

        bool IsDevice(IMetaObjectStub stub, int type, params string[] ids);
    }
}
