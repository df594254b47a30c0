/*
 * Returns a device description for the device type passed as a generic argument, which must
 * implement IDeviceBase.
 */
using _3S.ElreVia.DeviceObject;
using DevicesShapeControllers.DevicesBase;

namespace Evsatro.DiagramEditor.Wizard
{
    public interface IGetNewestDeviceDescriptionByDeviceType
    {
        IDeviceDescription Execute<TDevice>() where TDevice : IDeviceBase;
    }
}
