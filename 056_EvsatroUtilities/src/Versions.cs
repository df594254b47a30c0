/// <summary>
/// Build version strings. The Current constants alias the 4.0 entries, so changing those three
/// constants moves everything that reads Current.
/// </summary>
internal static class Versions
{
    /// <summary>
    /// Version number for 3.6 versions
    /// </summary>
    public const string V360 = "3.60.300.00";

    /// <summary>
    /// Version number for 3.6 versions
    /// </summary>
    public const string V361 = "3.61.300.00";

    /// <summary>
    /// Version number for 3.6 versions
    /// </summary>
    public const string V362 = "3.62.300.00";

    /// <summary>
    /// Version number for 3.6 versions
    /// </summary>
    public const string V363 = "3.63.300.00";

    /// <summary>
    /// Version number for 3.7 versions
    /// </summary>
    public const string V370 = "3.70.300.00";

    /// <summary>
    /// Version number for 3.7 versions
    /// </summary>
    public const string V371 = "3.71.300.00";

    /// <summary>
    /// Version number for 3.7 versions
    /// </summary>
    public const string V375 = "3.75.300.00";

    /// <summary>
    /// Version number for 3.7 versions
    /// </summary>
    public const string V376 = "3.76.300.00";

    /// <summary>
    /// Version number for 3.7 versions
    /// </summary>
    public const string V377 = "3.77.201.00";

    /// <summary>
    /// Version number for 4.0 versions
    /// </summary>
    public const string V400_Version = "4.0.0.20";

    /// <summary> Represents the V400_Stage. </summary>
    public const string V400_Stage = "beta";

    /// <summary>
    /// Version number for 4.0 target versions
    /// </summary>
    public const string V400_Target = "4.0.0.20";

    /// <summary>
    /// Version number for current versions
    /// </summary>
    public const string CurrentVersion = V400_Version;

    /// <summary> Gets the current stage. </summary>
    public const string CurrentStage = V400_Stage;

    /// <summary>
    /// Version number for current target versions
    /// </summary>
    public const string CurrentTarget = V400_Target;
}
