/*
 * A twelve-slot Nexto backplane rack that sets no bitmap of its own and binds NX9001Data.
 */
using System;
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

    public override Type DeviceDataType
    {
      get
      {
        return typeof(NX9001Data);
      }
    }
  }
}
