using System.Collections.Generic;
using NextoSet;

namespace NextoVickie {
  /// <summary>
  /// Takes the definitions of the Nexto sets: a bus device, the tag of its set and its
  /// controller/CPU pairs.
  /// </summary>
  public interface IVickieSetDefinitionBuilder {
    void Add(string busDeviceId, INextoTag tag, IEnumerable<TargetCpuPair> targetCpuPairs);
  }

  /// <summary>
  /// A plug-in's definitions of Nexto sets; the set repository runs every one it finds.
  /// </summary>
  public interface IVickieSetDefinitionInitializer {
    void Initialize(IVickieSetDefinitionBuilder builder);
  }
}
