/// <summary>
/// Versiones del sistema
/// </summary>
static class Versions
{
    /// <summary>
    /// Earlier releases use four dot-separated parts with a two-digit minor part, as in
    /// 3.60.300.00.
    /// </summary>
    public const System.String V360 = "3.60.300.00";
    public const System.String V361 = "3.61.300.00";
    public const System.String V362 = "3.62.300.00";
    public const System.String V363 = "3.63.300.00";
    public const System.String V370 = "3.70.300.00";
    public const System.String V371 = "3.71.300.00";
    public const System.String V375 = "3.75.300.00";
    public const System.String V376 = "3.76.300.00";
    public const System.String V377 = "3.77.201.00";

    /// <summary>
    /// Version and target hold the same string, so editing only this one leaves CurrentVersion
    /// unchanged.
    /// </summary>
    public const System.String V400_Version = "4.0.0.20";
    public const System.String V400_Stage = "beta";
    public const System.String V400_Target = "4.0.0.20";

    /// <summary>
    /// CurrentVersion and CurrentTarget both read V400_Target, so they always match.
    /// </summary>
    public const System.String CurrentVersion = V400_Target;
    public const System.String CurrentStage = V400_Stage;
    public const System.String CurrentTarget = V400_Target; 
}
