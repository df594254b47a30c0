/// <summary>
/// Groups version strings as compile-time constants, with Current naming the one in use.
/// </summary>
static class Versions
{
    /// <summary>
    /// Current aliases V377, so adding a later constant requires repointing Current by hand.
    /// </summary>
    public const string
        V360 = "3.60.300.00",
        V361 = "3.61.300.00",
        V362 = "3.62.300.00",
        V363 = "3.63.300.00",
        V370 = "3.70.300.00",
        V371 = "3.71.300.00",
        V375 = "3.75.300.00",
        V376 = "3.76.300.00",
        V377 = "3.77.300.00",
        Current = V377;
}
