// Stand-in for the host platform: the managed library manager over the installed library
// repositories.
using System;

namespace _3S.ElreVia.LibManObject
{
    public interface IRepository
    {
        string Name { get; }
    }

    public interface IManagedLibrary
    {
        string Title { get; }

        string Company { get; }

        Version Version { get; }

        string DisplayName { get; }
    }

    public interface IManagedLibraryManager
    {
        IRepository GetRepository(int nIndex);

        IManagedLibrary[] GetAllLibraries(IRepository repository);
    }
}
