using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.UnitConversionObject;
using PELTELOR.ElreVia.LibManObject;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;


namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Caches ApplicationLibrariesInfo lists per root project, application and scope, so the
    /// library manager trees are read once until one of them becomes invalid.
    /// </summary>
    internal class LibraryInfoCache
    {
        internal IEnumerable<ApplicationLibrariesInfo> this[int rootProjectHandle, Guid searchApp, bool returnAllProjectLibMans]
        {
            get
            {
                AppLibMansKey key = new AppLibMansKey(rootProjectHandle, searchApp, returnAllProjectLibMans);
                List<ApplicationLibrariesInfo> libsInfo;

                // If any entry in a cached list is invalid, the whole list is rebuilt, not just
                // that entry.
                if (!_cache.TryGetValue(key, out libsInfo) || libsInfo.Find(info => !info.Valid) != null)
                {
                    libsInfo = new List<ApplicationLibrariesInfo>();
                    foreach (IMetaObjectStub libMan in GetAllLibraryManagers(rootProjectHandle, searchApp, returnAllProjectLibMans))
                    {
                        ILibManObject6 lmo = APEnvironment.ObjectMgr.GetObjectToRead(libMan.ProjectHandle, libMan.ObjectGuid).Object as ILibManObject6;
                        // Managers that do not implement ILibManObject6 are skipped and never
                        // appear in the list.
                        if (lmo != null)
                            libsInfo.Add(new ApplicationLibrariesInfo(lmo));
                    }
                    _cache[key] = libsInfo;
                }
                return libsInfo;
            }
        }

        internal ProjectIdCache ProjectIds { get { return _projectIds; } }

        private Dictionary<AppLibMansKey, List<ApplicationLibrariesInfo>> _cache = new Dictionary<AppLibMansKey, List<ApplicationLibrariesInfo>>();

        private ProjectIdCache _projectIds = new ProjectIdCache();

        /// <summary>
        /// Equality uses all three fields; the hash combines them by XOR, which is only required to
        /// agree with Equals.
        /// </summary>
        private class AppLibMansKey
        {
            int _projectHandle;
            Guid _app;
            bool _returnAllProjectLibMans;

            internal AppLibMansKey(int projectHandle, Guid app, bool returnAllProjectLibMans)
            {
                _projectHandle = projectHandle;
                _app = app;
                _returnAllProjectLibMans = returnAllProjectLibMans;
            }

            public override bool Equals(object obj)
            {
                AppLibMansKey other = obj as AppLibMansKey;
                if (other == null)
                    return false;

                return _projectHandle == other._projectHandle && _app == other._app && _returnAllProjectLibMans == other._returnAllProjectLibMans;
            }

            public override int GetHashCode()
            {
                return _projectHandle.GetHashCode() ^ _app.GetHashCode() ^ _returnAllProjectLibMans.GetHashCode();
            }
        }

        #region iteration
        /// <summary>
        /// This method returns all meta objects that implement the <see cref="ILibManObject"/> interface
        /// within a project.
        /// </summary>
        /// <param name="projectHandle">
        /// the handle of the project which shall be searched for <see cref="ILibManObject"/> objects
        /// </param>
        /// <param name="optApp">
        /// optional parameter - can be used to get all visible libmanobjects for the corresponsing application
        /// if parameter <paramref name="returnAllProjectLibMans"/> == false
        /// </param>
        /// <param name="returnAllProjectLibMans">
        /// true = all libmanobjects from all applications in the project will be returned
        /// false = only the libmanobjects for the application specified with parameter <paramref name="optApp"/>
        /// or only the global libmaobjects
        /// </param>
        /// <returns>
        /// <see cref="IEnumerable{T}"/> of <see cref="IMetaObjectStub"/> with references to the requested
        /// <see cref="ILibManObject"/>s
        /// </returns>
        private static IEnumerable<IMetaObjectStub> GetAllLibraryManagers(int projectHandle, Guid optApp, bool returnAllProjectLibMans)
        {
            // Note that there may be library managers of applications a library manager is declared in other applications.
            // So search for applications to which the application (given by optApp) is added.
            // In these applications the current application is no longer availible (as child), so we have to search
            // the application(s) there is added.

            {
                // Records managers already returned from the application chain so the project-wide
                // scan does not return them a second time.
                HashSet<Guid> libraryManagers = new HashSet<Guid>();

                if (optApp != Guid.Empty)
                {
                    // The given application's own manager comes first, so its libraries win when
                    // the caller takes the first match.
                    IMetaObjectStub libManStub = Utilities.FindFirstChildObjectStub<ILibManObject>(projectHandle, optApp);
                    if (libManStub != null)
                    {
                        libraryManagers.Add(libManStub.ObjectGuid);
                        yield return libManStub;
                    }
                    if (CompilerVersions.GE_V35_9)
                    {
                        IMetaObjectStub ioStub = APEnvironment.ObjectMgr.GetMetaObjectStub(projectHandle, optApp);
                    
                        // Walks up through enclosing applications and yields each one's manager,
                        // stopping at the first parent that is not an application or at the top.
                        while (ioStub.ParentObjectGuid != Guid.Empty)
                        {
                            ioStub = APEnvironment.ObjectMgr.GetMetaObjectStub(ioStub.ProjectHandle, ioStub.ParentObjectGuid);
                            if (!typeof(IApplicationObject).IsAssignableFrom(ioStub.ObjectType))
                                break;
                            libManStub = Utilities.FindFirstChildObjectStub<ILibManObject>(projectHandle, ioStub.ObjectGuid);
                            if (libManStub != null)
                            {
                                libraryManagers.Add(libManStub.ObjectGuid);
                                yield return libManStub;
                            }
                        }
                    }
                }
                
                Guid[] aguids = APEnvironment.ObjectMgr.GetAllObjects(projectHandle);
                foreach (Guid guid in aguids)
                {
                    IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(projectHandle, guid);
                    if (typeof(ILibManObject).IsAssignableFrom(mos.ObjectType) && !libraryManagers.Contains(guid))
                    {
                        // Without returnAllProjectLibMans only global managers, with no parent
                        // object, are added here.
                        if (returnAllProjectLibMans || mos.ParentObjectGuid == Guid.Empty)
                        {
                            yield return mos;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>Drops the cached lists, so the next look-up reads the library managers anew.</summary>
        internal void Clear()
        {
            _cache.Clear();
        }
    }
}
