/// <summary>
/// Holds version strings as compile-time constants. CurrentVersion, CurrentStage and CurrentTarget
/// alias the V400 entries, and V400_Target aliases V400_Version. Editing V400_Version therefore
/// changes the target and both Current values at once.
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
    public const string V400_Target = V400_Version;

    public const string CurrentVersion = V400_Version;
    public const string CurrentStage = V400_Stage;
    public const string CurrentTarget = V400_Target;
}
