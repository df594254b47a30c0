using System.Collections.Generic;

namespace Evsatro.Devices.Redundancy
{
    /// <summary>
    /// An implementation with no options returns an empty sequence, never null, so callers can
    /// enumerate it without a null check.
    /// </summary>
    public interface IHasRedundancyOptions
    {
        /// <summary>
        /// Redundancy Options Device. Provides a default <see cref="IEnumerable{RedundancyOptionsDevice}"/> must
        /// be empty if no options are available.
        /// </summary>
        IEnumerable<RedundancyOptionsDevice> RedundancyOptionsDevice { get; }
    }
}
