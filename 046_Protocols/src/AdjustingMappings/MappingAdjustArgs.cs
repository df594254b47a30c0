/*
 * Holds the adjusting options, the mapping initializer strings and a format template.
 * GetMappingArguments puts a mapping expression into the template's {0}.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NetExtensions;

namespace Protocols.AdjustingMappings
{
    public sealed class MappingAdjustArgs : IMappingAdjustArgs
    {
        private readonly string baseMappingArguments;

        public MappingAdjustArgs(AdjustingOptions options, IEnumerable<string> initializations, string baseMappingArguments)
        {
            Contracts.RequireArgNotNull(initializations, nameof(initializations));
            Contracts.RequireArgNotNullOrWhiteSpace(baseMappingArguments, nameof(baseMappingArguments));

            Options = options;
            // ToArray takes a copy, so later changes to the source sequence do not reach this
            // object.
            MappingInitializations = initializations.ToArray();
            this.baseMappingArguments = baseMappingArguments;
            // The count is fixed at construction and equals the array length.
            this.MappingCount = MappingInitializations.Length;
        }

        public AdjustingOptions Options { get; }
        public int MappingCount { get; }

        public string[] MappingInitializations { get; }

        public string GetMappingArguments(string mapping)
        {
            // The template "Foo({0});" with "GVL_MAP_x.MAP[count]" gives
            // "Foo(GVL_MAP_x.MAP[count]);". An index above {0} in the template throws a
            // FormatException.
            var result = string.Format(CultureInfo.InvariantCulture, baseMappingArguments, mapping);
            return result;
        }
    }
}
