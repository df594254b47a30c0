using System;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the editor, after inserting an element, or on a property naming the
    /// current client id): puts the library an element needs into the application's library manager
    /// as a placeholder of the system library, where the application does not reference it yet. The
    /// libraries are the ones the methods are named after; the client manager in the version the
    /// visualisation manager's code generation looks for. Where there is no application or it has no
    /// library manager, nothing is inserted.
    /// </summary>
    internal static class LibraryUtility
    {
        internal static void TryToInsertVisuGlobalClientManagerLibrary(int nProjectHandle, Guid gdApplication)
        {
            TryToInsertLibrary("VisuGlobalClientManager", "VisuGlobalClientManager, 3.5.0.0 (System)", nProjectHandle, gdApplication);
        }

        internal static void TryToInsertTrendStorageAccessLibrary(int nProjectHandle, Guid gdApplication)
        {
            TryToInsertLibrary("VisuTrendStorageAccess", "VisuTrendStorageAccess, * (System)", nProjectHandle, gdApplication);
        }

        internal static void TryToInsertTraceManagerLibrary(int nProjectHandle, Guid gdApplication)
        {
            TryToInsertLibrary("TraceManager", "TraceManager, * (System)", nProjectHandle, gdApplication);
        }

        internal static void TryToInsertCmpTraceMgrLibrary(int nProjectHandle, Guid gdApplication)
        {
            TryToInsertLibrary("CmpTraceMgr", "CmpTraceMgr, * (System)", nProjectHandle, gdApplication);
        }

        private static void TryToInsertLibrary(string stPlaceholderName, string stDefaultDisplayName, int nProjectHandle, Guid gdApplication)
        {
            if (gdApplication == Guid.Empty)
                return;
            try
            {
                // A placeholder the library manager holds already stays as it is.
                APEnvironment.LibraryLoader.LoadPlaceholderLibrary(stPlaceholderName, stDefaultDisplayName, nProjectHandle, gdApplication, Guid.Empty, true);
            }
            catch (InvalidOperationException)
            {
                // The application has no library manager to insert the library into.
            }
        }
    }
}
