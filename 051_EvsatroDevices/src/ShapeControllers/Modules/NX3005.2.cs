using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Device;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
  /// <summary>
  /// Implements the CPU NX3005 module GUI side of the logic including shape managing
  /// and configuration.
  /// </summary>
  public class NX3005 : CpuModule, IHasDeviceDescription
  {
    [SuppressMessage(
      "StyleCop.CSharp.OrderingRules",
      "SA1203:ConstantsMustAppearBeforeFields",
      Justification = "TODO: Fix and remove this when possible.")]
    public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 3005";
    public const string TargetIdentificationId = "160E A005";

    public NX3005()
      : base(new int[] { 43000, 48000 }, "NX3005", "412Mhz CPU, 256 Mb FLASH, 64 Mb RAM, 1 Ethernet, 1 Serial Channel, PSU 15W", DeviceCategories.NextoFamilyId)
    {
    }

    /// <summary>
    /// Always returns the vendor-based id regardless of any value set.
    /// </summary>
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

    /// <summary>
    /// Sealed, so derived types cannot change the fixed target id.
    /// </summary>
    public sealed override string TargetId
    {
      get
      {
        return TargetIdentificationId;
      }
    }

    /// <summary>
    /// Gets a value as the type of data bound property DeviceData.
    /// </summary>
    public override System.Type DeviceDataType
    {
      get
      {
        return typeof(NX3005Data);
      }
    }
  }
}
