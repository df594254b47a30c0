/*
 * Gets and sets a description string for a device object.
 */
namespace Evsatro.DiagramEditor
{
    using global::_3S.ElreVia.DeviceObject;

    public interface INextoModuleDescriptionService
    {
        string GetDescription(IDeviceObject device);
        void SetDescription(IDeviceObject device, string description);
    }
}
