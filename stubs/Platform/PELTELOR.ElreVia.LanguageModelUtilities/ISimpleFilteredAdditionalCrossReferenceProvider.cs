// Stand-in for the host platform: a provider of cross references beyond those of the language model (the
// places a visualisation uses a variable), all of them or those whose text passes the filter.
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.LanguageModelUtilities
{
    public interface ISimpleFilteredAdditionalCrossReferenceProvider
    {
        IEnumerable<ICrossReferenceNode> ProvideAdditionalCrossReferences();

        IEnumerable<ICrossReferenceNode> ProvideAdditionalCrossReferences(Predicate<string> prefiltering);
    }
}
