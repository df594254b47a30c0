// Stand-in for the host platform: the library loader, which adds libraries to and removes them from an application's library manager.
using System;

namespace PELTELOR.ElreVia.LibManObject
{
    public interface ILibraryLoader8
    {
        void LoadLibrary(string stDisplayName, int nProjectHandle, Guid applicationGuid, bool bSystemLibrary);

        void UnloadSystemLibrary(string stDisplayName, int nProjectHandle, Guid applicationGuid);

        /// <summary>Adds the placeholder (resolved to the library of the display name) to the application's library manager.</summary>
        void LoadPlaceholderLibrary(string stPlaceholderName, string stDefaultDisplayName, int nProjectHandle, Guid applicationGuid, Guid libManGuid, bool bSystemLibrary);
    }
}
