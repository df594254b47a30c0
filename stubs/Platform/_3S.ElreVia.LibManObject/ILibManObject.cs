// Stand-in for the host platform: the library manager object of an application and its entries
// (versions 1 to 3 of the interface; the later versions add nothing the parts call).
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.LibManObject
{
    public interface ILibManItem
    {
        string Namespace { get; }

        string DisplayName { get; }
    }

    public interface ILibManObject : IObject
    {
        ILibManItem[] GetAllLibraries(bool bRecursive);

        ILibManItem CreateManagedLibManItem(string stDisplayName);

        ILibManItem CreatePlaceholderLibManItem(string stPlaceholderName, string stDefaultLibrary);

        int IndexOf(ILibManItem item);

        void Add(ILibManItem item);
    }

    public interface ILibManObject2 : ILibManObject
    {
    }

    public interface ILibManObject3 : ILibManObject2
    {
    }
}
