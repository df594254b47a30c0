namespace NextoSet {
  /// <summary>
  /// A controller (target) of a Nexto set and the CPU module it runs with.
  /// </summary>
  public class TargetCpuPair {
    public TargetCpuPair(string name, string targetDeviceId, string deviceId, int packageVersion, TargetCpuFeatures targetCpuFeatures) {
      Name = name;
      TargetDeviceId = targetDeviceId;
      DeviceId = deviceId;
      PackageVersion = packageVersion;
      TargetCpuFeatures = targetCpuFeatures;
    }

    public string Name { get; }

    /// <summary>The device id of the controller.</summary>
    public string TargetDeviceId { get; }

    /// <summary>The device id of the CPU module.</summary>
    public string DeviceId { get; }

    public int PackageVersion { get; }

    public TargetCpuFeatures TargetCpuFeatures { get; }
  }
}
