using System.Collections.Generic;

namespace DeviceService
{
    /// <summary>
    /// The libraries a target may not use.
    /// </summary>
    public interface ILibraryFilter
    {
        IEnumerable<ILibraryExclude> Excludes { get; }
    }

    /// <summary>
    /// Leaves out the libraries of a company, except those it names.
    /// </summary>
    public interface ILibraryExclude
    {
    }

    public interface ILibraryRelationship
    {
    }

    /// <summary>
    /// Whether a library's company is the one a description names.
    /// </summary>
    public delegate bool MatchLibraryCriteria(string company);
}
