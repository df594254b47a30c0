/*
 * An eight-slot Nexto rack with an OEM-dependent bitmap that binds NX9010Data.
 */
using System;
using Evsatro.Devices.DeviceData.Racks;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Racks
{
  public class NX9010 : RackBase
  {
    public NX9010()
      : base("NX9010", "8-Slot Backplane Rack (No Hot Swap)", 8, DeviceCategories.NextoFamilyId)
    {
      DeviceBitmap = DeviceCategories.OEMOptions.IsWelderaElectronics ?
        ImagesCache.RackNx9010Weldera :
        ImagesCache.RackNX9010;
    }

    public override Type DeviceDataType
    {
      get
      {
        return typeof(NX9010Data);
      }
    }

    /// <summary>
    /// Both overrides return false, so this rack reports neither bus expansion nor hot swap
    /// support.
    /// </summary>
    public override bool HasBusExpansionSupport
    {
      get
      {
        return false;
      }
    }

    public override bool HasHotSwapSupport
    {
      get
      {
        return false;
      }
    }
  }
}
