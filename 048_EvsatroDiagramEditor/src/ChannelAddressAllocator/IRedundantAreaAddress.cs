namespace ChannelAddressAllocator
{
    /// <summary>The addresses a redundancy link reserves (051's RedundancyLinkParameters).</summary>
    public interface IRedundantAreaAddress
    {
        /// <summary>The %Q range the redundant diagnostics are allocated in.</summary>
        Evsatro.Utilities.IecVar.IecVariableRange RedundancyQMemoryOffsetDiag { get; }

        /// <summary>The size of the redundant %Q memory; the non-redundant outputs start there.</summary>
        int RedundancyQMemoryLimit { get; }
    }
}
