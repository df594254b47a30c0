/*
 * A 2-slot panel base built on NoBusRackBase rather than RackBase, with NX9020Data as its data
 * type.
 */
using System;
using Evsatro.Devices.DeviceData.Racks;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Racks
{
    public class NX9020 : NoBusRackBase
    {
        public NX9020()
            : base("NX9020", "2-Slot Base for panel assembly", 2, DeviceCategories.NextoFamilyId)
        {
            // Overrides the bitmap after base construction, picking the image by the OEM option
            // flag.
            DeviceBitmap = DeviceCategories.OEMOptions.IsWelderaElectronics ? ImagesCache.RackNx9020Weldera : ImagesCache.RackNx9020;
        }
        public override System.Type DeviceDataType
        {
            get { return typeof(NX9020Data); }
        }
    }
}
