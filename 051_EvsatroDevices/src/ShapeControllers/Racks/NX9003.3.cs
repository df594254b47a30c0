/*
 * A twenty-four-slot Nexto backplane rack that sets no bitmap of its own and binds NX9003Data.
 */
using System;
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

    public override Type DeviceDataType
    {
      get
      {
        return typeof(NX9003Data);
      }
    }
  }
}
