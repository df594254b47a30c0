/*
 * Implements the adjuster service by constructing MappingAdjustArgs from the given options,
 * initializations and template, passed through unchanged.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace Protocols.AdjustingMappings
{
    [TypeGuid("{F2E8FEC9-BFB5-46FE-8E43-8A10CF85FD47}")]
    internal sealed class MappingAdjusterService : IMappingAdjusterService
    {
        public IMappingAdjustArgs CreateArguments(AdjustingOptions options, IEnumerable<string> initializations, string baseMappingArguments)
        {
            var result = new MappingAdjustArgs(options, initializations, baseMappingArguments);
            return result;
        }
    }
}
