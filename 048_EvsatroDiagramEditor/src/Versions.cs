/// <summary>
/// Version strings for each release, in four dotted parts; only the V400 values feed the Current
/// constants below.
/// </summary>
internal static class Versions
{
    public const string V360 = "3.60.300.00";
    public const string V361 = "3.61.300.00";
    public const string V362 = "3.62.300.00";
    public const string V363 = "3.63.300.00";
    public const string V370 = "3.70.300.00";
    public const string V371 = "3.71.300.00";
    public const string V375 = "3.75.300.00";
    public const string V376 = "3.76.300.00";
    public const string V377 = "3.77.201.00";
    /// <summary>
    /// The 4.0 release keeps its version and its target in separate constants, both now holding the
    /// same string.
    /// </summary>
    public const string V400_Version = "4.0.0.20";
    public const string V400_Stage = "beta";
    public const string V400_Target = "4.0.0.20";

    /// <summary>
    /// Current version
    /// </summary>
    public const string CurrentVersion = V400_Version;

    /// <summary>
    /// Current stage
    /// </summary>
    public const string CurrentStage = V400_Stage;

    /// <summary>
    /// Current target version
    /// </summary>
    public const string CurrentTarget = V400_Target;
}
