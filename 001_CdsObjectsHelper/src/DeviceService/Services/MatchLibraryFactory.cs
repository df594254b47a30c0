/*
 * Builds a library criteria that compares the library company with the given one ordinally and
 * ignoring case, so "abc" matches "ABC".
 */
using System;
using _3S.ElreVia.Core.Components;

namespace DeviceService.Services
{
    [TypeGuid("{C4A81F36-2B9D-4E07-9F5C-61D3A8E2B7F9}")]
    internal class MatchLibraryFactory : IMatchLibraryFactory
    {
        public MatchLibraryCriteria Create(string company)
        {
            return libraryCompany => string.Equals(libraryCompany, company, StringComparison.OrdinalIgnoreCase);
        }
    }
}
