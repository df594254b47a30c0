namespace NextoSystem.Services
{
    /// <summary>
    /// Whether the controller of the project is configured redundant (CPU or cluster redundancy).
    /// </summary>
    public interface IRedundancyState
    {
        bool IsRedundant { get; }
    }
}
