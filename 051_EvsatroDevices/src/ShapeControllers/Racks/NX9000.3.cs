/*
 * An eight-slot Nexto backplane rack. Its bitmap depends on an OEM option, and its data type is
 * NX9000Data.
 */
using System;
using Evsatro.Devices.DeviceData.Racks;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Racks
{
  public class NX9000 : RackBase
  {
    public NX9000()
      : base("NX9000", "8-Slot Backplane Rack", 8, DeviceCategories.NextoFamilyId)
    {
      // The Weldera image is picked when IsWelderaElectronics is set at construction time.
      DeviceBitmap = DeviceCategories.OEMOptions.IsWelderaElectronics ?
        ImagesCache.RackNx9000Weldera :
        ImagesCache.RackNX9000;
    }

    public override Type DeviceDataType
    {
      get
      {
        return typeof(NX9000Data);
      }
    }
  }
}
