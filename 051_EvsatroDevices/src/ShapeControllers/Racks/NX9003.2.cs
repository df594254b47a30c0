/*
 * A 24-slot NextoFamilyId rack; NX9003Data is its data type, and the rest is inherited from
 * RackBase.
 */
using Evsatro.Devices.DeviceData.Racks;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Racks
{
    public class NX9003 : RackBase
    {
        public NX9003()
            : base("NX9003", "24-Slot Backplane Rack", 24, DeviceCategories.NextoFamilyId)
        {
        }
        public override System.Type DeviceDataType
        {
            get { return typeof(NX9003Data); }
        }
    }
}
