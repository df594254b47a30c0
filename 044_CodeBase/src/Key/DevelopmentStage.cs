namespace Key
{
    /// <summary>
    /// The development stage of a software version; earlier stages compare lower.
    /// </summary>
    public enum DevelopmentStage
    {
        Beta,
        Release,
    }
}
