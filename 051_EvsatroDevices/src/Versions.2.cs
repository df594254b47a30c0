/// <summary>
/// Holds dotted version strings as constants; Current repeats V375's literal rather than referring
/// to it, so both must be changed together.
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
    public const string Current = "3.75.300.00";
}
