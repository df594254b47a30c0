/*
 * Describes the NX5110NJ head as a CPU module. It has an OEM-dependent device id, a fixed target
 * id and its data type.
 */
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
  public class NX5110NJ : CpuModule, IHasDeviceDescription
  {
    /// <summary>
    /// When IsVeltebex is set, the fixed prefix "00CE" replaces the vendor id. The choice is made
    /// once, when the type is initialized.
    /// </summary>
    [SuppressMessage(
      "StyleCop.CSharp.OrderingRules",
      "SA1203:ConstantsMustAppearBeforeFields",
      Justification = "TODO: Fix and remove this when possible.")]
    public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 5110NJ";
    public const string TargetIdentificationId = "160E A110";

    /// <summary>
    /// Unlike the other heads here, it passes no category array to the base constructor.
    /// </summary>
    public NX5110NJ()
      : base("NX5110NJ", "PROFIBUS DP Head", DeviceCategories.NextoFamilyId)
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

    public sealed override string TargetId
    {
      get
      {
        return TargetIdentificationId;
      }
    }

    public override System.Type DeviceDataType
    {
      get
      {
        return typeof(NX5110NJData);
      }
    }
  }
}
