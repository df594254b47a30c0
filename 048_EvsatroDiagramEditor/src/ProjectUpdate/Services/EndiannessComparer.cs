/*
 * Tells whether a target update changed the CPU's byte order. It takes the GUID of the project's
 * PLC device and looks up the pre-update device object in the update cache. It then reads the type
 * and id from that object's identification, and fetches the newest device description for that
 * type and id. Finally it compares the Motorola byte-order setting of that newest identification
 * with the one of the current PLC identification. Any missing identification gives false.
 */
#region Using

using System;
using CdsObjectsHelper.Devices.Services;
using CdsObjectsHelper.Objects;
using ProjectUpdate;
using Evsatro.DiagramEditor;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

#endregion

namespace Evsatro.DiagramEditor.ProjectUpdate.Services
{
    internal class EndiannessComparer : IEndiannessComparer
    {
        private readonly IFinder finder;
        private readonly IGetNewestDeviceDescription getNewestDeviceDescription;
        private readonly ILocalTargetSettings localTargetSettings;
        private readonly ICacheManager targetUpdateCache;

        public EndiannessComparer(
            IFinder finder,
            IGetNewestDeviceDescription getNewestDeviceDescription,
            ILocalTargetSettings localTargetSettings,
            ICacheManager targetUpdateCache)
        {
            CommunityToolkit.Diagnostics.Guard.IsNotNull(finder, nameof(finder));
            CommunityToolkit.Diagnostics.Guard.IsNotNull(getNewestDeviceDescription, nameof(getNewestDeviceDescription));
            CommunityToolkit.Diagnostics.Guard.IsNotNull(localTargetSettings, nameof(localTargetSettings));
            CommunityToolkit.Diagnostics.Guard.IsNotNull(targetUpdateCache, nameof(targetUpdateCache));

            this.finder = finder;
            this.getNewestDeviceDescription = getNewestDeviceDescription;
            this.localTargetSettings = localTargetSettings;
            this.targetUpdateCache = targetUpdateCache;
        }

        public bool HasEndiannessChanged()
        {
            Guid originalCpuGuid = this.finder.PlcDeviceRef.ObjectGuid;
            // Yields null when the cache has no entry for the GUID or the entry is not a device
            // object.
            var originalDevicedId = (this.targetUpdateCache.GetObject(originalCpuGuid)?.Object as IDeviceObject)?.DeviceIdentification;
            var currentDeviceId = this.finder.PlcDeviceIdentification;

            // Without both identifications no comparison is possible, so the method reports no
            // change.
            if (originalDevicedId == null || currentDeviceId == null)
            {
                return false;
            }

            // Uses the newest description for the original CPU's type and id, not the original
            // identification itself, so the comparison is against that family's current byte
            // order.
            IDeviceIdentification newestDeviceIdentification = this.getNewestDeviceDescription.Execute(originalDevicedId.Type, originalDevicedId.Id).DeviceIdentification;
            bool newestDeviceMotorolaByteOrder = this.localTargetSettings.GetMotorolaByteOrder(newestDeviceIdentification);
            bool currentDeciveMotorolaByteOrder = this.localTargetSettings.GetMotorolaByteOrder(currentDeviceId);

            // True only when exactly one side uses Motorola byte order.
            return newestDeviceMotorolaByteOrder != currentDeciveMotorolaByteOrder;
        }
    }
}
