/*
 * Builds library constraints as three nested holders. Excludes, each pairing a company criteria
 * with the names of libraries exempted from it, are collected in a filter, and the filter is
 * wrapped in a relationship. None of the holders evaluates anything; consumers read Library,
 * ExceptLibraries and Excludes themselves.
 */
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;

namespace DeviceService.Services
{
    [TypeGuid("{7F2B9E05-D6A1-4C83-B04E-9A5C2F8D1E37}")]
    internal class LibraryConstraintsFactory : ILibraryConstraintsFactory
    {
        public ILibraryRelationship CreateRelationship(ILibraryFilter filter) => new LibraryRelationship(filter);

        /// <summary>
        /// ToArray copies the sequence once, so the filter keeps a snapshot that later changes to
        /// the source never reach; a null sequence throws ArgumentNullException.
        /// </summary>
        public ILibraryFilter CreateFilter(IEnumerable<ILibraryExclude> excludes) => new LibraryFilter(excludes.ToArray());

        /// <summary>
        /// The exception names are likewise copied into an array at creation.
        /// </summary>
        public ILibraryExclude CreateExclude(MatchLibraryCriteria library, IEnumerable<string> exceptLibraries)
            => new LibraryExclude(library, exceptLibraries.ToArray());

        private class LibraryRelationship : ILibraryRelationship
        {
            public LibraryRelationship(ILibraryFilter filter) => Filter = filter;

            public ILibraryFilter Filter { get; }
        }

        private class LibraryFilter : ILibraryFilter
        {
            public LibraryFilter(IEnumerable<ILibraryExclude> excludes) => Excludes = excludes;

            public IEnumerable<ILibraryExclude> Excludes { get; }
        }

        private class LibraryExclude : ILibraryExclude
        {
            public LibraryExclude(MatchLibraryCriteria library, IEnumerable<string> exceptLibraries)
            {
                Library = library;
                ExceptLibraries = exceptLibraries;
            }

            public MatchLibraryCriteria Library { get; }

            public IEnumerable<string> ExceptLibraries { get; }
        }
    }
}
