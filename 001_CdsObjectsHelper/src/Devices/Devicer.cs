using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Devices
{
    /// <summary>
    /// Reads device data through an object's stub, as the service the plug-ins are handed
    /// (CodeObject.Devicer does the work).
    /// </summary>
    [TypeGuid("{5D0E4C1B-8A43-4F1E-9C7B-2E6A31D9F4A8}")]
    public class Devicer : IDevicer
    {
        public IDeviceIdentification GetDeviceIdentification(IMetaObjectStub stub) => CodeObject.Devicer.GetDeviceIdentification(stub);

        public bool IsDevice(IDeviceIdentification deviceIdentification, int type, params string[] ids) => CodeObject.Devicer.IsDevice(deviceIdentification, type, ids);

        public bool IsDevice(IMetaObjectStub stub, int type, params string[] ids) => CodeObject.Devicer.IsDevice(stub, type, ids);
    }
}
