/*
 * A two-slot panel base built on NoBusRackBase rather than RackBase. Its bitmap is chosen by the
 * Weldera OEM option, and it binds NX9020Data.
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
      DeviceBitmap = DeviceCategories.OEMOptions.IsWelderaElectronics ?
        ImagesCache.RackNx9020Weldera :
        ImagesCache.RackNx9020;
    }

    public override Type DeviceDataType
    {
      get
      {
        return typeof(NX9020Data);
      }
    }
  }
}
