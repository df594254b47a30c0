using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;

namespace NextoSet {
  /// <summary>
  /// The CPU modules of a controller, as the set's definitions pair them.
  /// </summary>
  public class NextoService {
    /// <summary>The device type of the CPU modules.</summary>
    private const int CpuDeviceType = 40065;

    private readonly IReadOnlyCollection<NextoSetDefinition> definitions;

    internal NextoService(IReadOnlyCollection<NextoSetDefinition> definitions) {
      this.definitions = definitions;
    }

    /// <summary>
    /// Every CPU module the controller runs with, in the order of the definitions.
    /// </summary>
    public IEnumerable<IDeviceIdentification> GetAllCpus(IDeviceIdentification plcIdentification) {
      return GetCpus(plcIdentification, TargetCpuFeatures.Any);
    }

    /// <summary>
    /// Every CPU module the controller runs with that has the features, in the order of the definitions.
    /// </summary>
    public IEnumerable<IDeviceIdentification> GetAllCpus(IDeviceIdentification plcIdentification, TargetCpuFeatures features) {
      return GetCpus(plcIdentification, features);
    }

    /// <summary>
    /// The first CPU module the controller runs with that has the feature; null when none has.
    /// </summary>
    public IDeviceIdentification GetFirstCpu(IDeviceIdentification plcIdentification, TargetCpuFeatures feature) {
      return GetCpus(plcIdentification, feature).FirstOrDefault();
    }

    /// <summary>
    /// The first CPU module the controller runs with on its own (no redundancy).
    /// </summary>
    public IDeviceIdentification GetFirstSingleCpu(IDeviceIdentification plcIdentification) {
      return GetFirstCpu(plcIdentification, TargetCpuFeatures.Standalone);
    }

    private IEnumerable<IDeviceIdentification> GetCpus(IDeviceIdentification plcIdentification, TargetCpuFeatures feature) {
      if (plcIdentification == null) {
        return Enumerable.Empty<IDeviceIdentification>();
      }

      // The CPU module's identification carries the controller's version.
      var repository = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<_3S.ElreVia.DeviceObject.IDeviceRepository>();
      return definitions
        .SelectMany(d => d.TargetCpuPairs)
        .Where(p => p.TargetDeviceId == plcIdentification.Id && (p.TargetCpuFeatures & feature) == feature)
        .Select(p => repository.CreateDeviceIdentification(CpuDeviceType, p.DeviceId, plcIdentification.Version))
        .ToList();
    }
  }
}
