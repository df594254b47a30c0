/*
 * A 16-slot NextoFamilyId rack; NX9002Data is its data type, and the other behaviour is inherited
 * from RackBase.
 */
using Evsatro.Devices.DeviceData.Racks;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Racks
{
    public class NX9002 : RackBase
    {
        public NX9002()
            : base("NX9002", "16-Slot Backplane Rack", 16, DeviceCategories.NextoFamilyId)
        {
        }
        public override System.Type DeviceDataType
        {
            get { return typeof(NX9002Data); }
        }
    }
}
