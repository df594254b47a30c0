/// <summary>
/// Holds version strings as compile-time constants for releases 3.60 through 3.77 and for the 4.0
/// version, stage and target. The Current constants repeat the 4.0 literals instead of referring to
/// them, so both sets must be edited together.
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
    public const string V400_Version = "4.0.0.20";
    public const string V400_Stage = "beta";
    public const string V400_Target = "4.0.0.20";

    public const string CurrentVersion = "4.0.0.20";
    public const string CurrentStage = "beta";
    public const string CurrentTarget = "4.0.0.20";

}
