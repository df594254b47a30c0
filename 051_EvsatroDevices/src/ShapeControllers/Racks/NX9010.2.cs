/*
 * An 8-slot NextoFamilyId rack that reports no hot swap and no bus expansion support, with an
 * OEM-dependent bitmap.
 */
using Evsatro.Devices.DeviceData.Racks;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Racks
{
    public class NX9010 : RackBase
    {
        public NX9010()
            : base("NX9010", "8-Slot Backplane Rack (No Hot Swap)", 8, DeviceCategories.NextoFamilyId)
        {
            // Set after the base constructor, so the OEM flag picks the image that is finally
            // shown.
            DeviceBitmap = DeviceCategories.OEMOptions.IsWelderaElectronics ? ImagesCache.RackNx9010Weldera : ImagesCache.RackNX9010;
        }
        public override System.Type DeviceDataType
        {
            get { return typeof(NX9010Data); }
        }

        /// <summary>
        /// Reports false whatever RackBase would report for bus expansion.
        /// </summary>
        public override bool HasBusExpansionSupport { get { return false; } }

        public override bool HasHotSwapSupport { get { return false; } }
    }
}
