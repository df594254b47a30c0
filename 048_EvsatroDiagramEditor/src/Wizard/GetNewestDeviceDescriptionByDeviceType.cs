/*
 * Finds the newest device description for a device type. It first asks the devices manager for the
 * device instance of the requested type, then passes that device's type and id to a description
 * service that returns the newest matching description. The parameterless constructor takes both
 * services from AP.Deps, while the other lets callers supply them, and both reject null.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Devices.Services;
using CommunityToolkit.Diagnostics;
using DevicesShapeControllers.DevicesBase;
using Evsatro.DiagramEditor.VickieDevices;

namespace Evsatro.DiagramEditor.Wizard
{
    [TypeGuid("{5AB2EE2A-DDAA-4511-9277-91833A4A428B}")]
    public class GetNewestDeviceDescriptionByDeviceType : IGetNewestDeviceDescriptionByDeviceType
    {
        private readonly INextoDevicesManager nextoDevicesManager;
        private readonly IGetNewestDeviceDescription getNewestDeviceDescription;

        public GetNewestDeviceDescriptionByDeviceType(INextoDevicesManager nextoDevicesManager, IGetNewestDeviceDescription getNewestDeviceDescription)
        {
            Guard.IsNotNull(nextoDevicesManager, nameof(nextoDevicesManager));
            Guard.IsNotNull(getNewestDeviceDescription, nameof(getNewestDeviceDescription));
            this.nextoDevicesManager = nextoDevicesManager;
            this.getNewestDeviceDescription = getNewestDeviceDescription;
        }

        public GetNewestDeviceDescriptionByDeviceType() : this(AP.Deps.NextoDevicesManager,
            AP.Deps.GetNewestDeviceDescription)
        {
        }

        public IDeviceDescription Execute<TDevice>() where TDevice : IDeviceBase
        {
            var device = nextoDevicesManager.GetDevice<TDevice>();
            // When no device of type TDevice is found, the method returns null instead of
            // throwing, so callers must check the result before using it.
            if (device == null)
            { 
                return null;
            }

            return getNewestDeviceDescription.Execute(device.DeviceType, device.DeviceId);
        }
    }
}
