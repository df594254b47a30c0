// Stand-in for the host platform: the library loader, which adds libraries to and removes them from an application's library manager,
// and tells the libraries an application references and the open project of a library's file.
using System;

namespace PELTELOR.ElreVia.LibManObject
{
    public interface ILibraryLoader8
    {
        void LoadLibrary(string stDisplayName, int nProjectHandle, Guid applicationGuid, bool bSystemLibrary);

        void UnloadSystemLibrary(string stDisplayName, int nProjectHandle, Guid applicationGuid);

        /// <summary>The handle of the open library project of that file, or -1.</summary>
        int GetProjectHandle(string stLibraryPath);

        /// <summary>The display names of the libraries the application's library managers reference.</summary>
        string[] GetReferencedLibraries(int nProjectHandle, Guid applicationGuid, object filter, object context, bool bWithPlaceholders, bool bRecursive);

        /// <summary>Adds the placeholder (resolved to the library of the display name) to the application's library manager.</summary>
        void LoadPlaceholderLibrary(string stPlaceholderName, string stDefaultDisplayName, int nProjectHandle, Guid applicationGuid, Guid libManGuid, bool bSystemLibrary);
    }
}
