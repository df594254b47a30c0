/*
 * Bus master for the Nexto XP bus. Its device id is formatted once from a fixed identification,
 * and it binds NextoXpBusMasterData.
 */
using System;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers
{
  public class NextoXpMaster : BaseBusMaster, IHasDeviceDescription
  {
    public static readonly string DeviceIdentification = "0002";
    /// <summary>
    /// Formatted from "0002" at type initialization. Unlike VickieBusMaster, it tries no device
    /// lookup first.
    /// </summary>
    public static readonly string DeviceIdentificationId = FormatDeviceIdentificationId(DeviceIdentification);

    public NextoXpMaster()
      : base(new int[] { 0 }, "NextoXpMaster", string.Empty)
    {
    }

    public sealed override string DeviceId
    {
      get
      {
        return DeviceIdentificationId;
      }

      set
      {
        base.DeviceId = value;
      }
    }

    public override Type DeviceDataType
    {
      get
      {
        return typeof(NextoXpBusMasterData);
      }
    }
  }
}
