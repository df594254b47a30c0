/*
 * A sixteen-slot Nexto backplane rack that sets no bitmap of its own and binds NX9002Data.
 */
using System;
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

    public override Type DeviceDataType
    {
      get
      {
        return typeof(NX9002Data);
      }
    }
  }
}
