namespace NextoSet {
  /// <summary>
  /// What a CPU of a target offers: standalone or redundant operation and the checks it needs.
  /// </summary>
  [System.Flags]
  public enum TargetCpuFeatures {
    Any = 0,
    /// <summary>A CPU on its own (no redundancy): every CPU of the target, none marks it.</summary>
    Standalone = 0,
    CheckOuterUpdates = 2,
    SupportRedundancy = 4,
    RedundancyCapability = 8,
    ClusterRedundancy = 16,
    /// <summary>The CPU a project made for the target (an instance of it) gets.</summary>
    ForInstance = 32,
    // The names the wizard's module collectors and power-supply provider read, the same values.
    None = Standalone, Standard = Standalone, Redundant = SupportRedundancy, Redundancy = SupportRedundancy, RedundancySupport = SupportRedundancy,
  }
}
