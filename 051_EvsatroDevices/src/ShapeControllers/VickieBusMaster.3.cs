/*
 * Bus master whose device id is looked up lazily among the known device descriptions, falling back
 * to a formatted fixed id. It binds VickieBusMasterData.
 */
using System;
using System.Linq;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers
{
  public class VickieBusMaster : BaseBusMaster, IHasDeviceDescription
  {
    private static readonly string DeviceIdentification = "0001";
    /// <summary>
    /// The lookup runs once, on the first read of DeviceIdentificationId, and its result is cached.
    /// With Lazy&lt;T&gt;'s default mode, an exception from the lookup is cached as well.
    /// </summary>
    private static readonly Lazy<string> LazyDeviceIdentificationId = new Lazy<string>(() =>
    {
      // Of the devices found for "0001", the first whose identification type is 40064 is used.
      IDeviceDescription busMaster = DeviceHelper.GetDeviceById(DeviceIdentification).Where(d => d.DeviceIdentification.Type == 40064).FirstOrDefault();

      if (busMaster == null)
      {
        // With no match, the id falls back to the formatted form of "0001".
        return FormatDeviceIdentificationId(DeviceIdentification);
      }

      return busMaster.DeviceIdentification.Id;
    });

    public VickieBusMaster()
      : base(new int[] { 0 }, "VickieBusMaster", string.Empty)
    {
    }

    public static string DeviceIdentificationId
    {
      get { return LazyDeviceIdentificationId.Value; }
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
        return typeof(VickieBusMasterData);
      }
    }
  }
}
