namespace PELTELOR.ElreVia.VisualObject
{
    using System;
    using System.Diagnostics;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using PELTELOR.ElreVia.ApplicationObject;
    using PELTELOR.ElreVia.Controls;
    using PELTELOR.ElreVia.Core;
    using PELTELOR.ElreVia.Core.Application;
    using PELTELOR.ElreVia.Core.Messages;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.LibManObject;
    using PELTELOR.ElreVia.Utilities;

    /// <summary>
    /// Some common definitions.
    /// </summary>
    abstract class Common
    {
        /// <summary>
        /// Name extension to build the corresponding FB's name.
        /// </summary>
        public static string VISU_FB_EXTENSION = "__vis";

        /// <summary>
        /// Name extension to build the corresponding structure's name.
        /// </summary>
        public static string DIALOG_DUT_EXTENSION = "_VISU_STRUCT";

        /// <summary>
        /// Name of the VisuElements-GVL included in libraries to <b>read</b> data from the DataServer.
        /// </summary>
        public static string GVL_DATASERVERINTERN = "__GVL_DataServer";

        /// <summary>
        /// Name of the VisuElements-GVL included in libraries to <b>write</b> data from to DataServer.
        /// </summary>
        public static string GVL_DATASOURCESINTERN = "__GVL_Datasources";

        /// <summary>
        /// The current state of the _generateVisuMeasurementCode commandline switch.
        /// </summary>
        private static bool? s_generateVisuMeasurementCode;

        /// <summary>
        /// The current state of the _generateVisuElementMeasurementCode commandline switch.
        /// </summary>
        private static bool? s_generateVisuElementMeasurementCode;

        /// <summary>
        /// The current state of the _disableStaticElementZOrderOptimization commandline switch.
        /// </summary>
        private static bool? s_disableStaticElementZOrderOptimization;

        /// <summary>
        /// The name of the ImageList property, used by packed visualization image elements.
        /// </summary>
        public static string ImageWithDefaultValue = "ImageWithDefaultValue";

        /// <summary>
        /// Returns the type name of the visu.
        /// </summary>
        /// <param name="stVisuName">Name of the visu.</param>
        /// <returns>Name of the visualization type in the symboltable.</returns>
        public static string GetVisuTypename(string stVisuName)
        {
            if (stVisuName == null)
            {
                throw new ArgumentNullException("stVisuName");
            }

            // For example, "Main" gives "Main__vis".
            return stVisuName + VISU_FB_EXTENSION;
        }
        
        /// <summary>
        /// Returns the name of the visu.
        /// </summary>
        /// <param name="stTypeName">Name of the visualization type in the symboltable.</param>
        /// <returns>Name of the visu.</returns>
        public static string GetVisuName(string stTypeName)
        {
            if (stTypeName == null)
            {
                throw new ArgumentNullException("stTypeName");
            }

            // Replace removes every occurrence of the extension, not just the suffix, so
            // "a__visb__vis" gives "ab". Names without the suffix come back unchanged.
            if (stTypeName.EndsWith(VISU_FB_EXTENSION))
            {
                stTypeName = stTypeName.Replace(VISU_FB_EXTENSION, "");
            }
            
            return stTypeName;
        }
        
        /// <summary>
        /// Returns the name of the corresponding VISU_INP Function Block of a visu.
        /// </summary>
        /// <param name="stVisuName">Name of the visu.</param>
        /// <returns>Name of the visu's special input Function Block to read inputs from additional sources.</returns>
        public static string GetVisuInputFbName(string stVisuName)
        {
            // For example, "Main" gives "Main__inp__vis", which GetVisuName turns back into
            // "Main__inp".
            return stVisuName + "__inp" + VISU_FB_EXTENSION;
        }
        
        /// <summary>
        /// Returns whether all open projects are fully loaded.
        /// </summary>
        /// <returns>True, if all projects are loaded, False otherwise.</returns>
        public static bool ProjectLoadFinished
        {
            get
            {
                // The load state flags are read only to satisfy the out parameter and are not
                // used.
                int nLoadStateFlags;
                foreach (IProject prj in APEnvironment.Engine.Projects.Projects)
                {
                    // One project that is still loading is enough to report false; with no open
                    // projects the result is true.
                    if (!APEnvironment.ObjectMgr.IsLoadProjectFinished(prj.Handle, out nLoadStateFlags))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Finds the GUID of the application the given object belongs to.
        /// </summary>
        /// <param name="mosAppChild">MetaObjectStub of a child of an ApplicationObject.</param>
        /// <returns>GUID of the application, or <see cref="Guid.Empty"/> if there is none.</returns>
        public static Guid GetApplicationGuid(IMetaObjectStub mosAppChild)
        {
            if (mosAppChild == null)
            {
                throw new ArgumentNullException("mosAppChild");
            }

            IMetaObjectStub mosApp = mosAppChild;
            // Walks up the parent chain within the same project until an application object is
            // found or the top is reached.
            while (mosApp != null && !typeof(IApplicationObject).IsAssignableFrom(mosApp.ObjectType))
            {
                // An empty parent GUID marks a top-level object and ends the walk.
                mosApp = mosApp.ParentObjectGuid == Guid.Empty ? null : APEnvironment.ObjectMgr.GetMetaObjectStub(mosApp.ProjectHandle, mosApp.ParentObjectGuid);
            }

            // The object is not below any application, so Guid.Empty is returned.
            if (mosApp == null)
            {
                return Guid.Empty;
            }

            return mosApp.ObjectGuid;
        }

        /// <summary>
        /// Merges the visu SymbolLibrary into the ILibManObject.
        /// </summary>
        /// <remarks>
        /// First look at VisualOptionsWatcher, there the configuration of the visu SymbolLibrarys is stored.
        /// When the document is openened, the stored configuration of the visu SymbolLibrarys is inserted into the ILibManObject.
        /// When the user changes something in the visu SymbolLibrary configuration, first the ILibManObject is changed, and if the user
        /// press the apply OK button, the configuration is saved into the VisualOptionsWatcher.
        /// </remarks>
        /// <param name="visuSymbolLibraryInfos">The list with the collect visu SymbolLibrarys.</param>
        /// <param name="bStore">If true, the configuration of the ILibManObject is stored into VisualOptionsWatcher and the visu SymbolLibrarys in the
        /// ILibManObject are loaded / unloaded.
        /// If false, the configuration is loaded into the ILibManObject.</param>
        public static void MergeSymbolLibrarysInLibraryManager(System.Collections.Generic.IEnumerable<ISymbolLibraryInfo> visuSymbolLibraryInfos, bool bStore)
        {
            // Without a primary project there is no library manager to sync with, so neither
            // storing nor loading takes place.
            if (APEnvironment.Engine.Projects.PrimaryProject == null || visuSymbolLibraryInfos == null)
            {
                return;
            }

            // ToLList builds a list only to count it, so the sequence is enumerated more than once
            // and should be re-enumerable.
            if (visuSymbolLibraryInfos.ToLList().Count == 0)
            {
                return;
            }

            int nProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            string sSymbolLibraryDescription = string.Empty;
            if (bStore)
            {
                foreach (ISymbolLibraryInfo visuSymbolLibraryInfo in visuSymbolLibraryInfos)
                {
                    string stDisplayName = string.Empty;
                    // Each line has the form "Title (Company);True" followed by a newline; the
                    // loading branch looks entries up by the same "Title (Company)" key.
                    sSymbolLibraryDescription += string.Format("{0} ({1});{2}\n", visuSymbolLibraryInfo.SymbolLibrary.Title, visuSymbolLibraryInfo.SymbolLibrary.Company, visuSymbolLibraryInfo.Selected);
                    // This reduces to: load when the library is selected but not found in the
                    // library manager, or unload when it is not selected but found. Every other
                    // case leaves the library manager as it is.
                    if (!((!visuSymbolLibraryInfo.Selected || FindLibraryInLibMan(visuSymbolLibraryInfo.SymbolLibrary, nProjectHandle, out stDisplayName)) && (visuSymbolLibraryInfo.Selected || !FindLibraryInLibMan(visuSymbolLibraryInfo.SymbolLibrary, nProjectHandle, out stDisplayName))))
                    {
                        if (visuSymbolLibraryInfo.Selected)
                        {
                            APEnvironment.LibraryLoader.LoadLibrary(visuSymbolLibraryInfo.SymbolLibrary.DisplayName, nProjectHandle, Guid.Empty, false);
                        }
                        else
                        {
                            // stDisplayName comes from the FindLibraryInLibMan call in the
                            // condition, which finds the library in the unload case, so it holds
                            // the name the library manager uses.
                            APEnvironment.LibraryLoader.UnloadSystemLibrary(stDisplayName, nProjectHandle, Guid.Empty);
                        }
                    }
                }

                // The whole configuration is rewritten from the current list, so libraries missing
                // from visuSymbolLibraryInfos lose their stored entry.
                VisualOptionsWatcher.Singleton.SymbolLibraryConfiguration = sSymbolLibraryDescription;
            }
            else
            {
                Hashtable ht = VisualOptionsWatcher.Singleton.GetSymbolLibraryConfiguration();
                string stDisplayName = string.Empty;
                foreach (ISymbolLibraryInfo visuSymbolLibraryInfo in visuSymbolLibraryInfos)
                {
                    bool bSelected = false;
                    string sIdentifier = string.Format("{0} ({1})", visuSymbolLibraryInfo.SymbolLibrary.Title, visuSymbolLibraryInfo.SymbolLibrary.Company);
                    // Libraries with no stored entry are treated as not selected.
                    if (ht != null && ht.ContainsKey(sIdentifier))
                    {
                        bSelected = (bool)ht[sIdentifier];
                    }

                    // A stored selection only counts if the library is still referenced in the
                    // library manager; otherwise the flag is cleared.
                    if (FindLibraryInLibMan(visuSymbolLibraryInfo.SymbolLibrary, nProjectHandle, out stDisplayName) && bSelected)
                    {
                        visuSymbolLibraryInfo.Selected = true;
                    }
                    else
                    {
                        visuSymbolLibraryInfo.Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether the library 'lib' is included in the LibraryManager.
        /// </summary>
        /// <param name="lib">The library to search for.</param>
        /// <param name="iProjectHandle">Project, the library should be searched in in the LibraryManager.</param>
        /// <param name="stDisplayName">The name used in the LibraryManager for the library.</param>
        /// <returns>A boolean if the system library is included or not.</returns>
        public static bool FindLibraryInLibMan(IManagedLibrary lib, int iProjectHandle, out string stDisplayName)
        {
            stDisplayName = string.Empty;
            ILibManObject libManObject = null;

            foreach (System.Guid gd in APEnvironment.ObjectMgr.GetAllObjects(iProjectHandle))
            {
                IMetaObjectStub mosLibManObject = APEnvironment.ObjectMgr.GetMetaObjectStub(iProjectHandle, gd);

                // Only a top-level object of the library manager type counts. If several exist,
                // the last one enumerated wins.
                if (mosLibManObject.ParentObjectGuid == Guid.Empty && typeof(ILibManObject6).IsAssignableFrom(mosLibManObject.ObjectType))
                {
                    // found the LibManObject
                    libManObject = (ILibManObject6)APEnvironment.ObjectMgr.GetObjectToRead(iProjectHandle, gd).Object;
                }
            }

            if (libManObject != null)
            {
                // The argument false is passed to GetAllLibraries; the list holds the references
                // to all used libraries.
                ILibManItem[] libs = libManObject.GetAllLibraries(false); // get the references to all used libraries

                Debug.Assert(libs != null);
                foreach (ILibManItem libManItem in libs)
                {
                    // Only the part before the first comma of the manager's name is compared with
                    // the title, without regard to case. Names without a comma, or starting with
                    // one, never match.
                    int i = libManItem.Name.IndexOf(',');
                    if (i > 0 && string.Compare(libManItem.Name.Substring(0, i), lib.Title, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        stDisplayName = libManItem.Name;
                        return true;
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Gets a boolean indicating this visu bytecode should be accompanied by visu element measurement code.
        /// </summary>
        /// <value><c>true</c> if the visu bytecode should be accompanied by visu element measurement code; otherwise, <c>false</c>.</value>
        public static bool GenerateVisuMeasurementCode
        {
            get
            {
                // The switch is read once and cached for the lifetime of the process, so later
                // command-line changes have no effect.
                if (!s_generateVisuMeasurementCode.HasValue)
                {
                    s_generateVisuMeasurementCode = HasCommandlineSwitch("visugeneratevisumeasurementcode");
                }

                return s_generateVisuMeasurementCode.Value;
            }
        }

        /// <summary>
        /// Gets a boolean indicating this visu element should be generated with measurement code.
        /// </summary>
        /// <value><c>true</c> if the visu element should be generated with measurement code; otherwise, <c>false</c>.</value>
        public static bool GenerateVisuElementMeasurementCode
        {
            get
            {
                if (!s_generateVisuElementMeasurementCode.HasValue)
                {
                    s_generateVisuElementMeasurementCode = HasCommandlineSwitch("visugenerateelementmeasurementcode");
                }

                return s_generateVisuElementMeasurementCode.Value;
            }
        }

        /// <summary>
        /// Gets a boolean indicating this visu element boolean, which determines if the static z-order optimization is disabled.
        /// </summary>
        /// <value><c>true</c> if the static z-order optimization is disabled; otherwise, <c>false</c>.</value>
        public static bool DisableStaticElementZOrderOptimization
        {
            get
            {
                if (!s_disableStaticElementZOrderOptimization.HasValue)
                {
                    s_disableStaticElementZOrderOptimization = HasCommandlineSwitch("disablestaticelementzorderoptimization");
                }

                return s_disableStaticElementZOrderOptimization.Value;
            }
        }
        
        /// <summary>
        /// Determines if the application was started with a specific commandline argument.
        /// </summary>
        /// <param name="st">The commandline argument to check.</param>
        /// <returns>Whether the application was started with the specified argument.</returns>
        private static bool HasCommandlineSwitch(string st)
        {
            Debug.Assert(st != null, "st != null");

            return APEnvironment.Engine.CommandLineManager.HasSwitch(st);
        }

        /// <summary>
        /// Add a VisualMessage to the MessageStorage.
        /// </summary>
        /// <param name="msg">the message to add</param>
        internal static void AddVisualMessage(VisualMessage msg)
        {
            Debug.Assert(msg != null, "msg != null");

            APEnvironment.MessageStorage.AddMessage(APEnvironment.VisualMessageCategory, msg);
        }

        /// <summary>
        /// Util class for collecting libraries.
        /// </summary>
        internal abstract class LibraryCollector
        {
            /// <summary>
            /// Collects all visualization symbol libraries.
            /// </summary>
            /// <returns>The result.</returns>
            public static IManagedLibrary[] CollectVisualSymbolLibraries()
            {
                return CollectVisualSymbolLibraries(APEnvironment.ManagedLibraryMgr.GetAllLibraries(true));
            }

            /// <summary>
            /// Collects all visualization symbol libraries.
            /// </summary>
            /// <param name="libsToLoad">The libraries to load.</param>
            /// <returns>
            /// The result.
            /// </returns>
            public static IManagedLibrary[] CollectVisualSymbolLibraries(IManagedLibrary[] libsToLoad)
            {
                // Duplicates are reduced to the newest version before filtering, so an older
                // version cannot win even if only it is marked as a symbol library.
                IManagedLibrary[] rlibs = GetRecentLibVersions(libsToLoad);
                ArrayList aList = new ArrayList();
                foreach (IManagedLibrary lib in rlibs)
                {
                    if (lib.ProjectInfo.ContainsValue(VisuLibProperties.VisuSymbolLibrary) == true)
                    {
                        aList.Add(lib);
                    }
                }

                IManagedLibrary[] _lib = new IManagedLibrary[aList.Count];
                aList.CopyTo(_lib);
                return _lib;
            }

            /// <summary>
            /// Returns from a list of libraries the recent versions, i.e. if 2 versions of a library are included in the list, only the youngest will
            /// be returned.
            /// </summary>
            /// <param name="libs">List of libraries.</param>
            /// <returns>List of libraries with version information.</returns>
            private static IManagedLibrary[] GetRecentLibVersions(IManagedLibrary[] libs)
            {
                var libList = new List<IManagedLibrary>();
                libList.AddRange(libs);

                libList.Sort(CompareLibsByNameAndVersion);

                // The list is sorted by title and company with the newest version first, so
                // keeping index i and removing the neighbours that follow leaves the newest
                // version. The index only advances when nothing was removed.
                for (int i = 0; i < libList.Count - 1; )
                {
                    // Equality here is case-sensitive, while the sort ignores case. Titles that
                    // differ only in case sort next to each other but are both kept.
                    if (libList[i].Company == libList[i + 1].Company && libList[i].Title == libList[i + 1].Title)
                    {
                        // same name and same company
                        libList.RemoveAt(i + 1);
                    }
                    else
                    {
                        i++;
                    }
                }

                // Create list
                return libList.ToArray();
            }

            /// <summary>
            /// Compares the library by its name and version.
            /// </summary>
            /// <param name="lib1">The library1.</param>
            /// <param name="lib2">The library2.</param>
            /// <returns>The compare result.</returns>
            private static int CompareLibsByNameAndVersion(IManagedLibrary lib1, IManagedLibrary lib2)
            {
                int nResult = String.Compare(lib1.Title, lib2.Title, StringComparison.OrdinalIgnoreCase);
                if (nResult != 0)
                {
                    return nResult;
                }

                nResult = String.Compare(lib1.Company, lib2.Company, StringComparison.OrdinalIgnoreCase);
                if (nResult != 0)
                {
                    return nResult;
                }

                // The version order is reversed so that higher versions sort first.
                if (lib1.Version < lib2.Version)
                {
                    return 1;
                }
                else if (lib1.Version > lib2.Version)
                {
                    return -1;
                }

                return 0;
            }
        }

        /// <summary>
        /// Properties to identify visu libraries.
        /// </summary>
        public abstract class VisuLibProperties
        {
            /// <summary>
            /// Property indicating whether a library provides visualization elements.
            /// </summary>
            public const string ProvidesElements = "VisuElements";

            /// <summary>
            /// Property indicating whether a library provides visualization structures.
            /// </summary>
            public const string ProvidesVisuStructures = "VisuStructural";

            /// <summary>
            /// Property indicating whether a library provides a symbol library.
            /// </summary>
            public const string VisuSymbolLibrary = "VisuSymbolLibrary";
        }
    }
}
