/*
 * Builds library constraints bottom-up: excludes, each a library criteria with its exceptions,
 * form a filter, which forms a relationship.
 */
using System.Collections.Generic;

namespace DeviceService
{
    public interface ILibraryConstraintsFactory
    {
        ILibraryRelationship CreateRelationship(ILibraryFilter filter);

        ILibraryFilter CreateFilter(IEnumerable<ILibraryExclude> excludes);

        ILibraryExclude CreateExclude(MatchLibraryCriteria library, IEnumerable<string> exceptLibraries);
    }
}
