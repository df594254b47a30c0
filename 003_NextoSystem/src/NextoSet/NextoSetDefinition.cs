using System.Collections.Generic;
using System.Linq;
using NextoVickie;

namespace NextoSet {
  /// <summary>
  /// One definition of a Nexto set: its bus device, its tag and its controller/CPU pairs.
  /// </summary>
  internal class NextoSetDefinition {
    /// <summary>The device type of the controllers.</summary>
    public const int TargetDeviceType = 4096;

    public NextoSetDefinition(string busDeviceId, INextoTag tag, IEnumerable<TargetCpuPair> targetCpuPairs) {
      BusDeviceId = busDeviceId;
      Tag = tag;
      TargetCpuPairs = targetCpuPairs.ToList();
    }

    public string BusDeviceId { get; }

    public INextoTag Tag { get; }

    public IReadOnlyCollection<TargetCpuPair> TargetCpuPairs { get; }

    /// <summary>
    /// Collects the definitions every initializer gives.
    /// </summary>
    public static IReadOnlyCollection<NextoSetDefinition> Collect(IEnumerable<IVickieSetDefinitionInitializer> initializers) {
      var builder = new Builder();
      foreach (var initializer in initializers) {
        initializer.Initialize(builder);
      }
      return builder.Definitions;
    }

    private class Builder : IVickieSetDefinitionBuilder {
      public List<NextoSetDefinition> Definitions { get; } = new List<NextoSetDefinition>();

      public void Add(string busDeviceId, INextoTag tag, IEnumerable<TargetCpuPair> targetCpuPairs) {
        Definitions.Add(new NextoSetDefinition(busDeviceId, tag, targetCpuPairs));
      }
    }
  }
}
