/*
 * An 8-slot NextoFamilyId rack with NX9000Data as its data type.
 */
using Evsatro.Devices.DeviceData.Racks;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Racks
{
    public class NX9000 : RackBase
    {
        public NX9000()
            : base("NX9000", "8-Slot Backplane Rack", 8, DeviceCategories.NextoFamilyId)
        {
            // Runs after the base constructor, so it overwrites any bitmap set there with the
            // OEM-specific image.
            DeviceBitmap = DeviceCategories.OEMOptions.IsWelderaElectronics ? ImagesCache.RackNx9000Weldera : ImagesCache.RackNX9000;
        }
        public override System.Type DeviceDataType
        {
            get { return typeof(NX9000Data); }
        }
    }
}
