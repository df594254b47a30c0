/// <summary>
/// Plugin version strings. The current version, stage and target are all taken from the 4.0
/// entries.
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

    #region Current Version

    public const string CurrentVersion = V400_Version;

    // beta e RC (release Candidate)
    public const string CurrentStage = V400_Stage;

    public const string CurrentTarget = V400_Target;

    #endregion
}
