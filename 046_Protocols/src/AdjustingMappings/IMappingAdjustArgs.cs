namespace Protocols.AdjustingMappings
{
    /// <summary>
    /// What the adjuster generates for one device: the options, the initialisation of each
    /// mapping table entry, and the arguments of a mapping's call.
    /// </summary>
    public interface IMappingAdjustArgs
    {
        AdjustingOptions Options { get; }

        int MappingCount { get; }

        string[] MappingInitializations { get; }

        string GetMappingArguments(string mapping);
    }
}
