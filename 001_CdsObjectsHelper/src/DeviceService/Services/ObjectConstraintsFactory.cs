/*
 * Builds object constraints as a relationship holding a filter that lists the object factories to
 * exclude. The holders only carry the list; any excluding is done by the consumers that read
 * Filter and Excludes.
 */
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace DeviceService.Services
{
    [TypeGuid("{A93D6E18-4F72-4B05-8C2A-E71B0D5F9C46}")]
    internal class ObjectConstraintsFactory : IObjectConstraintsFactory
    {
        public IObjectRelationship CreateRelationship(IObjectFilter filter) => new ObjectRelationship(filter);

        /// <summary>
        /// The excludes are copied into an array, which fixes their order and contents; a null
        /// sequence throws ArgumentNullException.
        /// </summary>
        public IObjectFilter CreateFilter(IEnumerable<IObjectFactory> excludes) => new ObjectFilter(excludes.ToArray());

        private class ObjectRelationship : IObjectRelationship
        {
            public ObjectRelationship(IObjectFilter filter) => Filter = filter;

            public IObjectFilter Filter { get; }
        }

        private class ObjectFilter : IObjectFilter
        {
            public ObjectFilter(IEnumerable<IObjectFactory> excludes) => Excludes = excludes;

            public IEnumerable<IObjectFactory> Excludes { get; }
        }
    }
}
