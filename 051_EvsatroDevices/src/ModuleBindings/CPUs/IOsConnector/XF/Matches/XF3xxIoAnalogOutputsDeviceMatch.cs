using _3S.ElreVia.Core.Device;
using CodeObject;
using NextoXF;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF.Matches
{
  /// <summary>
  /// Binding match for Analog Output devices.
  /// </summary>
  internal class XF3xxIoAnalogOutputsDeviceMatch : XF3xxDeviceMatchBase
  {
    /// <summary>
    /// Checks is the <see cref="IDeviceIdentification"/> matches to the device.
    /// </summary>
    /// <param name="deviceIdentification">Device identification to match.</param>
    /// <returns>True if device identification matches Nexto device. Otherwise, false.</returns>
    public override bool IsMatch(IDeviceIdentification deviceIdentification)
    {
      // Only XF325 and XF325W; unlike the analog inputs match, XF315 is not included.
      return CodeObject.Devicer
                       .IsDevice(deviceIdentification,
                                 43700,
                                 new[] { NextoXFIds.XF325.CpuDeviceId, NextoXFIds.XF325W.CpuDeviceId });
    }
  }
}
