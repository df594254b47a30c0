/*
 * Describes the NX5100 head as a CPU module. It has a vendor-based device id, a fixed target id
 * and its own data type, and it hands its profile and PLC-update checks to ModbusTcpHeadHelper.
 */
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Device;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules.CPUs;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
  /// <summary>
  /// Implements the NX5100 module GUI side of the logic including shape managing
  /// and configuration.
  /// </summary>
  public class NX5100 : CpuModule, IHasDeviceDescription, IProfileConstraints, ICpuBase, IProjectUpdateConstraints, IModbusTcpHeadBase
  {
    /// <summary>
    /// The device id is the OEM vendor id followed by " 5100". It is computed once, at type
    /// initialization.
    /// </summary>
    [SuppressMessage(
      "StyleCop.CSharp.OrderingRules",
      "SA1203:ConstantsMustAppearBeforeFields",
      Justification = "TODO: Fix and remove this when possible.")]
    public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 5100";
    public const string TargetIdentificationId = "160E A100";

    public NX5100()
      : base(new int[] { 43000, 48000 }, "NX5100", "MODBUS TCP Head", DeviceCategories.NextoFamilyId)
    {
    }

    /// <summary>
    /// Setting passes the value to the base, but the getter keeps returning the static id.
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
    /// The target id is a constant and has no setter here.
    /// </summary>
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
        return typeof(NX5100Data);
      }
    }

    /// <summary>
    /// The answer comes wholly from ModbusTcpHeadHelper. NX5101 makes the same call, so both heads
    /// follow one profile rule.
    /// </summary>
    public bool IsProfileAvailableForCpu(string profileName)
    {
      return ModbusTcpHeadHelper.IsProfileAvailableForCpu(profileName);
    }

    /// <summary>
    /// Whether a project can be sent to a PLC with this identification is decided by the shared
    /// helper, not by this class.
    /// </summary>
    public override bool CanUpdateToPlc(IDeviceIdentification deviceIdentification)
    {
      return ModbusTcpHeadHelper.CanUpdateModbusHeadToPlc(deviceIdentification);
    }
  }
}
