using System.Collections.Generic;

namespace Protocols.AdjustingMappings
{
    /// <summary>Builds the adjusting arguments for the adjuster factories of other plug-ins.</summary>
    public interface IMappingAdjusterService
    {
        IMappingAdjustArgs CreateArguments(AdjustingOptions options, IEnumerable<string> initializations, string baseMappingArguments);
    }
}
