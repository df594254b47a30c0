// Stand-in for the host platform: the library manager object of an application and its entries.
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.LibManObject
{
    public interface ILibManItem
    {
        /// <summary>The library's display name ("Title, version (Company)").</summary>
        string Name { get; }
    }

    public interface ILibManObject : IObject
    {
        ILibManItem[] GetAllLibraries(bool bRecursive);
    }

    public interface ILibManObject6 : ILibManObject
    {
    }
}
