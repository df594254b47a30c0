using System.Linq;
using NextoSet;

namespace NextoXF {
  /// <summary>
  /// The ids of the XF family's CPUs, as the plug-ins' set definitions of the XF family name them
  /// (a CPU of a controller/CPU pair of that name); null while no plug-in defines it.
  /// </summary>
  public static class NextoXFIds {
    public static class XF315 {
      public static string CpuDeviceId => CpuDeviceIdOf(nameof(XF315));
    }

    public static class XF325 {
      public static string CpuDeviceId => CpuDeviceIdOf(nameof(XF325));
    }

    public static class XF325W {
      public static string CpuDeviceId => CpuDeviceIdOf(nameof(XF325W));
    }

    /// <summary>The controller/CPU pairs of the XF set's definitions, read once.</summary>
    private static readonly System.Lazy<TargetCpuPair[]> Pairs = new System.Lazy<TargetCpuPair[]>(() =>
      NextoSetDefinition.Collect(NextoSystem.AP.Deps.VickieSetDefinitionInitializers)
        .Where(definition => definition.Tag is INextoXFTag)
        .SelectMany(definition => definition.TargetCpuPairs)
        .ToArray());

    private static string CpuDeviceIdOf(string name) {
      return Pairs.Value.FirstOrDefault(pair => pair.Name == name)?.DeviceId;
    }
  }
}
