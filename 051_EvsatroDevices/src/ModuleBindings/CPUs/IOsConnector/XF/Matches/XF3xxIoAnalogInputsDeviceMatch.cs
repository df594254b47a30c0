using _3S.ElreVia.Core.Device;
using CodeObject;
using NextoXF;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF.Matches
{
  /// <summary>
  /// Binding match for Analog Input devices.
  /// </summary>
  internal class XF3xxIoAnalogInputsDeviceMatch : XF3xxDeviceMatchBase
  {
    /// <summary>
    /// Checks is the <see cref="IDeviceIdentification"/> matches to the device.
    /// </summary>
    /// <param name="deviceIdentification">Device identification to match.</param>
    /// <returns>True if device identification matches Nexto device. Otherwise, false.</returns>
    public override bool IsMatch(IDeviceIdentification deviceIdentification)
    {
      // Narrows the base match to the XF315, XF325 and XF325W CPU IDs under 43700. The analog
      // outputs match leaves XF315 out.
      return CodeObject.Devicer
                       .IsDevice(deviceIdentification,
                                 43700,
                                 new[] { NextoXFIds.XF315.CpuDeviceId, NextoXFIds.XF325.CpuDeviceId, NextoXFIds.XF325W.CpuDeviceId });
    }
  }
}
