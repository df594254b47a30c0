/*
 * A 12-slot NextoFamilyId rack; NX9001Data is its data type, and bitmap and capabilities come from
 * RackBase.
 */
using Evsatro.Devices.DeviceData.Racks;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Racks
{
    public class NX9001 : RackBase
    {
        public NX9001()
            : base("NX9001", "12-Slot Backplane Rack", 12, DeviceCategories.NextoFamilyId)
        {
        }
        public override System.Type DeviceDataType
        {
            get { return typeof(NX9001Data); }
        }
    }
}
