// Stand-in for the host platform: the managed library manager over the installed library repositories.
namespace PELTELOR.ElreVia.LibManObject
{
    public interface IManagedLibraryManager
    {
        /// <summary>The libraries of all repositories.</summary>
        IManagedLibrary[] GetAllLibraries(bool bAllRepositories);
    }
}
