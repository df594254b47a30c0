using System.Collections.Generic;
using System.Linq;
using CodeObject;

namespace NextoSet {
  /// <summary>
  /// The kinds of device of a Nexto set, told apart by the set's definitions: a controller
  /// (target) is found from any object it holds, CPU modules and bus devices among the devices
  /// below it.
  /// </summary>
  public class NextoLooks {
    internal NextoLooks(IReadOnlyCollection<NextoSetDefinition> definitions) {
      Target = new DeviceLook(
        identification => identification.Type == NextoSetDefinition.TargetDeviceType
          && definitions.Any(d => d.TargetCpuPairs.Any(p => p.TargetDeviceId == identification.Id)),
        stub => new[] { Finder.GetPlcDeviceFrom(stub) }.Where(plc => plc != null));
      Cpu = new DeviceLook(
        identification => definitions.Any(d => d.TargetCpuPairs.Any(p => p.DeviceId == identification.Id)),
        stub => Finder.GetPlcDeviceFrom(stub)?.GetPlcDevicesFrom());
      Bus = new DeviceLook(
        identification => definitions.Any(d => d.BusDeviceId == identification.Id),
        stub => Finder.GetPlcDeviceFrom(stub)?.GetPlcDevicesFrom());
    }

    public DeviceLook Target { get; }

    public DeviceLook Cpu { get; }

    public DeviceLook Bus { get; }
  }
}
