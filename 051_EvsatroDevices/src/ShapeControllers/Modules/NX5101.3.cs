/*
 * Describes the NX5101 head with I/O as a CPU module. It matches NX5100 except for its ids,
 * description and data type, and it relies on ModbusTcpHeadHelper for profile and PLC-update
 * checks.
 */
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Device;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules.CPUs;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
  public class NX5101 : CpuModule, IHasDeviceDescription, IProfileConstraints, ICpuBase, IProjectUpdateConstraints, IModbusTcpHeadBase
  {
    /// <summary>
    /// The vendor id plus " 5101", built once at type initialization.
    /// </summary>
    [SuppressMessage(
      "StyleCop.CSharp.OrderingRules",
      "SA1203:ConstantsMustAppearBeforeFields",
      Justification = "TODO: Fix and remove this when possible.")]
    public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 5101";
    public const string TargetIdentificationId = "160E A101";

    public NX5101()
      : base(new int[] { 43000, 48000 }, "NX5101", "MODBUS TCP Head with I/O", DeviceCategories.NextoFamilyId)
    {
    }

    /// <summary>
    /// The getter ignores anything set; the setter only stores the value in the base.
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
        return typeof(NX5101Data);
      }
    }

    /// <summary>
    /// Delegates to the same helper method as NX5100, so profile availability is identical for
    /// both.
    /// </summary>
    public bool IsProfileAvailableForCpu(string profileName)
    {
      return ModbusTcpHeadHelper.IsProfileAvailableForCpu(profileName);
    }

    /// <summary>
    /// Update permission is decided by ModbusTcpHeadHelper, not by this class.
    /// </summary>
    public override bool CanUpdateToPlc(IDeviceIdentification deviceIdentification)
    {
      return ModbusTcpHeadHelper.CanUpdateModbusHeadToPlc(deviceIdentification);
    }
  }
}
