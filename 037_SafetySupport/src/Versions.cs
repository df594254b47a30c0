/// <summary>
/// Holds version strings as compile-time constants, each four dotted parts ending ".300.00";
/// Current aliases V377, so retargeting means changing only that one assignment.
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
    public const string V377 = "3.77.300.00";
    public const string Current = V377;
}
