/*
 * Builds object constraints: a filter of object factories to exclude, wrapped in a relationship.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace DeviceService
{
    public interface IObjectConstraintsFactory
    {
        IObjectRelationship CreateRelationship(IObjectFilter filter);

        IObjectFilter CreateFilter(IEnumerable<IObjectFactory> excludes);
    }
}
