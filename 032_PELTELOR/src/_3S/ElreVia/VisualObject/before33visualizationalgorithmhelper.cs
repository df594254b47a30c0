using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;
using PELTELOR.ElreVia.ApplicationObject;

namespace PELTELOR.ElreVia.VisualObject
{
    #region class Before33VisualizationAlgorithmHelper : IVisualObjectSearchAlgorithms
    /// <summary>
    /// contains the old search algorithms for the visualization
    /// This class is used for compilers before V33 (and also for VCS compatibility)
    /// </summary>
    [TypeGuid("{D94606DF-6B19-45C3-AA6E-4F551417DD0C}")]
    public class Before33VisualizationAlgorithmHelper : IVisualObjectSearchAlgorithms
    {
        #region IVisualObjectSearchAlgorithms Members

        //-----------------------------------------------------------------------

        /// <summary>
        /// this method is called, when the visualization search dialog is closed
        /// </summary>
        /// <param name="stPath">The path of the selected visualization</param>
        /// <param name="iProjectHandle">a reference to the project, where the 
        /// visualization was found</param>
        /// <param name="gdObject">a reference to the visualization, which is used in 
        /// the editor</param>
        /// <returns>true, if a visualization has been found, false otherwise</returns>
        public bool FindVisualization(string stPath, out int iProjectHandle, 
                                      out Guid gdObject)
        {
            // Without a primary project its Handle cannot be read; this overload always searches
            // from the primary project, while the overload with iSearchingProjectHandle lets the
            // caller choose the project.
            if (APEnvironment.Engine.Projects.PrimaryProject == null)
            {
                throw new InvalidOperationException(
                    "FindVisualization must only be called when there is a primary project");
            }
            return ObjectUtils.FindVisualObjectBefore33(stPath, 
                    APEnvironment.Engine.Projects.PrimaryProject.Handle, 
                    out iProjectHandle, out gdObject);
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// determines the visualization path, when a reference has been moved from one object to
        /// another object.
        /// </summary>
        /// <param name="iProjectHandle">a reference to the project, where the visualization  
        /// resides in</param>
        /// <param name="gdVisualization">a reference to the visualization</param>
        /// <returns>the path of the visualization, that has been moved</returns>
        public string GetVisualizationPath(int iProjectHandle, Guid gdVisualization)
        {
            // Throws ArgumentException when the id does not name a visualization; the name comes
            // from the virtual GetVisuFullName, so the caching subclass changes only this
            // overload.
            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(
                iProjectHandle, gdVisualization);
            if (!typeof(IVisualObject).IsAssignableFrom(mos.ObjectType))
            {
                throw new ArgumentException("Object identification does not point to a visualization");
            }
            return GetVisuFullName(mos);
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// gets the full name of the given visuelement object
        /// </summary>
        /// <param name="iProjectHandle">the handle of the project, which must point to the object
        /// located in gdVisualization</param>
        /// <param name="gdVisualization">the id of the visu element</param>
        /// <param name="iProjectHandleApp">the handle of the project, where the current application
        /// is to be taken from. Is needed if gdApp is set</param>
        /// <param name="gdApp">can be set to an application id. In this case there is no check if this app is
        /// the application of the visu element as in other methods</param>
        /// <returns>the full name of the visu element</returns>
        /// <exception cref="System.ArgumentException">if the given ids are wrong</exception>
        public string GetVisualizationPath(int iProjectHandle, Guid gdVisualization,
                                           int iProjectHandleApp, Guid gdApp)
        {
            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(
                iProjectHandle, gdVisualization);
            if (!typeof(IVisualObject).IsAssignableFrom(mos.ObjectType))
            {
                throw new ArgumentException("Object identification does not point to a visualization");
            }
            // gdApp must name an application object in iProjectHandleApp; it is not checked
            // against the visualization's own application. This overload always uses the uncached
            // naming, even in the caching subclass.
            if (gdApp == Guid.Empty)
            {
                return VisuNameUtilsBefore33.GetFullVisuname(mos);
            }
            IMetaObjectStub mosApp = APEnvironment.ObjectMgr.GetMetaObjectStub(
                iProjectHandleApp, gdApp);
            if (!typeof(IApplicationObject).IsAssignableFrom(mosApp.ObjectType))
            {
                throw new ArgumentException("Object identification does not point to a visualization");
            }
            // A non-empty application id is always resolved and passed; Guid.Empty is treated as
            // "no application" above.
            return VisuNameUtilsBefore33.GetFullVisuname(mos, mosApp);
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// gets the project name, in case of a library, an SPEC: library name ($libraryId$) pair, in
        /// case of an application:app($appId$)
        /// </summary>
        /// <param name="iProjectHandle">a reference to the project in question</param>
        /// <returns>a display name (identifier) for the project as described above</returns>
        public string GetLibraryDisplayName(int iProjectHandle)
        {
            return ObjectUtils.GetLibraryDisplayName(iProjectHandle);
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// this method is called, when the visualization search dialog is closed
        /// </summary>
        /// <param name="stPath">The path of the selected visualization</param>
        /// <param name="iSearchingProjectHandle">the project, that is being searched in</param>
        /// <param name="iProjectHandle">a reference to the project, where the 
        /// visualization was found</param>
        /// <param name="gdObject">a reference to the visualization, which is used in 
        /// the editor</param>
        /// <returns>true, if a visualization has been found, false otherwise</returns>
        public bool FindVisualization(string stPath, int iSearchingProjectHandle, 
                                      out int iProjectHandle, out Guid gdObject)
        {
            return ObjectUtils.FindVisualObjectBefore33(stPath, iSearchingProjectHandle,
                                                        out iProjectHandle, out gdObject);
        }

        /// <summary>
        /// Overridden to add caching; both GetVisualizationPath overloads with two arguments pass
        /// through here.
        /// </summary>
        protected virtual string GetVisuFullName(IMetaObjectStub mos)
        {
            return VisuNameUtilsBefore33.GetFullVisuname(mos);
        }

        #endregion
    }
    #endregion

    #region class Before33CachingVisualizationAlgorithmHelper : Before33VisualizationAlgorithmHelper
    /// <summary>
    /// contains the old search algorithms for the visualization (before V33)
    /// but with getting the visualization path with a cache
    /// </summary>
    [TypeGuid("{E5D9579D-F504-427e-B379-68F2685F20E2}")]
    public class Before33CachingVisualizationAlgorithmHelper : Before33VisualizationAlgorithmHelper
    {
        protected override string GetVisuFullName(IMetaObjectStub mos)
        {
            // The cache lives as long as this helper instance and is never cleared here, so names
            // cached earlier can be returned after a project changes; create a new helper to drop
            // them.
            return VisuNameUtilsBefore33.GetFullVisunameCached(mos, _dictNamespaces);
        }

        /// <summary>
        /// The cache is keyed by an int and is not synchronized, so one instance should not be
        /// shared across threads.
        /// </summary>
        private Dictionary<int, string> _dictNamespaces = new Dictionary<int, string>();
    }
    #endregion

    #region class CompatibilityCachingVisualizationAlgorithmHelper : VisualizationAlgorithmHelper
    /// <summary>
    /// contains the visualization search algorithms for the IEC compiler 3.5 SP8 and newer Patch levels
    /// including caching
    /// </summary>
    [TypeGuid("{E45135BE-7B83-4d53-99D7-9685403410C6}")]
    public class CompatibilityCachingVisualizationAlgorithmHelper : VisualizationAlgorithmHelper
    {
    }
    #endregion 

    #region class CompatibilityVisualizationAlgorithmHelper : VisualizationAlgorithmHelper
    /// <summary>
    /// contains the visualization search algorithms for the IEC compiler 3.5 SP8 and newer Patch levels
    /// </summary>
    [TypeGuid("{47052825-DADB-4503-B0C8-690FF121DABE}")]
    public class CompatibilityVisualizationAlgorithmHelper : VisualizationAlgorithmHelper
    {
        //-----------------------------------------------------------------------

        /// <summary>
        /// this method is called, when the visualization search dialog is closed
        /// </summary>
        /// <param name="stPath">The path of the selected visualization</param>
        /// <param name="iSearchingProjectHandle">the project, that is being searched in</param>
        /// <param name="gdSearchingApplication">the guid of the current application</param>
        /// <param name="iProjectHandle">a reference to the project, where the 
        /// visualization was found</param>
        /// <param name="gdObject">a reference to the visualization, which is used in 
        /// the editor</param>
        /// <returns>true, if a visualization has been found, false otherwise</returns>
        public override bool FindVisualization(string stPath, int iSearchingProjectHandle,
               Guid gdSearchingApplication, out int iProjectHandle, out Guid gdObject)
        {
            // Passes null instead of a LibraryInfoCache and false for the flag, so no library
            // information is cached across calls.
            return ObjectUtils.FindObject<IVisualObject>(stPath, iSearchingProjectHandle,
                        gdSearchingApplication, null, false, out iProjectHandle,
                        out gdObject);
        }
    }
    #endregion

    #region class CachingVisualizationAlgorithmHelper : VisualizationAlgorithmHelper
    /// <summary>
    /// contains the new visualization search algorithms for the IEC compiler 3.3pre and newer with caching
    /// </summary>
    [TypeGuid("{BDF35711-9D78-4929-A9B3-FBEA729D6915}")]
    public class CachingVisualizationAlgorithmHelper : VisualizationAlgorithmHelper
    {
        /// <summary>
        /// no ignoring of libraries
        /// </summary>
        public CachingVisualizationAlgorithmHelper()
            : this(false)
        {
        }

        /// <summary>
        /// ctor that determines whether or not libraries are to be ignored (actions!)
        /// </summary>
        /// <param name="ignoreLibraries"></param>
        public CachingVisualizationAlgorithmHelper(bool ignoreLibraries)
        {
            // first extract the editors project mapper
            // but ensure that we have the appropriate version
            if (ProjectHandleToNamespaceMapping.Singleton.CachedSearcher != null &&
                CompilerVersions.GE_V35_8)
            {
                // get the libinfo cache from there
                _libInfo = ProjectHandleToNamespaceMapping.Singleton.CachedSearcher.LibInfoCache;
            }
            else
            {
                // fallback to default
                _libInfo = new LibraryInfoCache();
            }
            // Only FindVisualization reads this flag; the path lookups and full-name methods
            // ignore it.
            _ignoreLibraries = ignoreLibraries;
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// this method is called, when the visualization search dialog is closed
        /// </summary>
        /// <param name="stPath">The path of the selected visualization</param>
        /// <param name="iSearchingProjectHandle">the project, that is being searched in</param>
        /// <param name="gdSearchingApplication">the guid of the current application</param>
        /// <param name="iProjectHandle">a reference to the project, where the 
        /// visualization was found</param>
        /// <param name="gdObject">a reference to the visualization, which is used in 
        /// the editor</param>
        /// <returns>true, if a visualization has been found, false otherwise</returns>
        public override bool FindVisualization(string stPath, int iSearchingProjectHandle,
               Guid gdSearchingApplication, out int iProjectHandle, out Guid gdObject)
        {
            // A dot after the first character is taken as a library-qualified path, so with
            // _ignoreLibraries set such paths fail without searching; a path starting with a dot,
            // or with no dot, still goes to the search. The out values are set to 0 and Guid.Empty
            // because every return path must assign them.
            if (stPath.IndexOf('.') > 0 && _ignoreLibraries)
            {
                iProjectHandle = 0;
                gdObject = Guid.Empty;
                return false;
            }

            // The shared _libInfo cache is passed here, while the base class creates a new
            // LibraryInfoCache on every call, so repeated searches through this instance reuse
            // library information.
            return ObjectUtils.FindObject<IVisualObject>(stPath, iSearchingProjectHandle,
                        gdSearchingApplication, _libInfo, false, out iProjectHandle,
                        out gdObject);
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// this method is called, when the visualization search dialog is closed
        /// </summary>
        /// <param name="stPath">The path of the selected visualization</param>
        /// <param name="iSearchingProjectHandle">the project, that is being searched in</param>
        /// <param name="iProjectHandle">a reference to the project, where the 
        /// visualization was found</param>
        /// <param name="gdObject">a reference to the visualization, which is used in 
        /// the editor</param>
        /// <returns>true, if a visualization has been found, false otherwise</returns>
        public override bool FindVisualization(string stPath, int iSearchingProjectHandle,
                                      out int iProjectHandle, out Guid gdObject)
        {
            // Same library filter as the application-aware overload: with _ignoreLibraries set, a
            // path with a dot after its first character returns false with handle 0 and
            // Guid.Empty.
            if (stPath.IndexOf('.') > 0 && _ignoreLibraries)
            {
                iProjectHandle = 0;
                gdObject = Guid.Empty;
                return false;
            }

            // Unlike the application-aware overload, this passes Guid.Empty for the application
            // and true for the flag, and both overloads share the one _libInfo cache held by this
            // instance.
            return ObjectUtils.FindObject<IVisualObject>(stPath, iSearchingProjectHandle, 
                        Guid.Empty, _libInfo, true, out iProjectHandle, out gdObject);
        }

        LibraryInfoCache _libInfo;
        bool _ignoreLibraries;
    }
    #endregion

    #region class VisualizationAlgorithmHelper : IVisualObjectSearchAlgorithms3
    /// <summary>
    /// contains the new visualization search algorithms for the IEC compiler 3.3pre and newer
    /// </summary>
    [TypeGuid("{A27D413D-C3A5-4A98-8CD6-CAD2D059DA44}")]
    public class VisualizationAlgorithmHelper : IVisualObjectSearchAlgorithms3, IVisualObjectSearchAlgorithms2, IVisualObjectSearchAlgorithms
    {
        #region IVisualObjectSearchAlgorithms Members

        //-----------------------------------------------------------------------

        /// <summary>
        /// this method is called, when the visualization search dialog is closed
        /// </summary>
        /// <param name="stPath">The path of the selected visualization</param>
        /// <param name="iProjectHandle">a reference to the project, where the 
        /// visualization was found</param>
        /// <param name="gdObject">a reference to the visualization, which is used in 
        /// the editor</param>
        /// <returns>true, if a visualization has been found, false otherwise</returns>
        public bool FindVisualization(string stPath, out int iProjectHandle,
                                      out Guid gdObject)
        {
            #region preconditions
            // This assert only runs in debug builds; _oldAlgos is set by its initializer and never
            // reassigned in the code shown.
            System.Diagnostics.Debug.Assert(_oldAlgos != null);
            #endregion
            return _oldAlgos.FindVisualization(stPath, out iProjectHandle, out gdObject);
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// determines the visualization path, when a reference has been moved from one object to
        /// another object.
        /// </summary>
        /// <param name="iProjectHandle">a reference to the project, where the visualization  
        /// resides in</param>
        /// <param name="gdVisualization">a reference to the visualization</param>
        /// <returns>the path of the visualization, that has been moved</returns>
        public string GetVisualizationPath(int iProjectHandle, Guid gdVisualization)
        {
            #region preconditions
            System.Diagnostics.Debug.Assert(_oldAlgos != null);
            #endregion
            return _oldAlgos.GetVisualizationPath(iProjectHandle, gdVisualization);
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// gets the app full name of the name of the given visualization (with the application id, when
        /// needed)
        /// </summary>
        /// <param name="iProjectHandle">the handle of the project, which must point to the object
        /// located in gdVisualization</param>
        /// <param name="gdVisualization">the id of the visu element</param>
        /// <param name="iProjectHandleApp">project handle of the project, where the application resides in</param>
        /// <param name="gdApp">the current application id, which must be the application of gdVisualization.
        /// can be Guid.Empty, in this case, the (possible first) application in iProjectHandleApp is taken</param>
        /// <returns>the full name of the visu element with the appid, if needed</returns>
        /// <exception cref="System.ArgumentException">if the given ids are wrong</exception>
        public string GetVisualizationPath(int iProjectHandle, Guid gdVisualization,
                                           int iProjectHandleApp, Guid gdApp)
        {
            #region preconditions
            System.Diagnostics.Debug.Assert(_oldAlgos != null);
            #endregion
            return _oldAlgos.GetVisualizationPath(iProjectHandle, gdVisualization, iProjectHandleApp, gdApp);
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// gets the project name, in case of a library, an SPEC: library name ($libraryId$) pair, in
        /// case of an application:app($appId$)
        /// </summary>
        /// <param name="iProjectHandle">a reference to the project in question</param>
        /// <returns>a display name (identifier) for the project as described above</returns>
        public string GetLibraryDisplayName(int iProjectHandle)
        {
            return _oldAlgos.GetLibraryDisplayName(iProjectHandle);
        }

        //-----------------------------------------------------------------------

        /// <summary>
        /// this method is called, when the visualization search dialog is closed
        /// </summary>
        /// <param name="stPath">The path of the selected visualization</param>
        /// <param name="iSearchingProjectHandle">the project, that is being searched in</param>
        /// <param name="iProjectHandle">a reference to the project, where the 
        /// visualization was found</param>
        /// <param name="gdObject">a reference to the visualization, which is used in 
        /// the editor</param>
        /// <returns>true, if a visualization has been found, false otherwise</returns>
        public virtual bool FindVisualization(string stPath, int iSearchingProjectHandle,
                                      out int iProjectHandle, out Guid gdObject)
        {
            // A new LibraryInfoCache is created on each call, so nothing is kept between searches;
            // subclasses override this to reuse a cache.
            return ObjectUtils.FindObject<IVisualObject>(stPath,
                        iSearchingProjectHandle, Guid.Empty, new LibraryInfoCache(),
                        true, out iProjectHandle, out gdObject);
        }

        #endregion

        #region IVisualObjectSearchAlgorithms3 Members
        //-----------------------------------------------------------------------

        /// <summary>
        /// this method is called, when the visualization search dialog is closed
        /// </summary>
        /// <param name="stPath">The path of the selected visualization</param>
        /// <param name="iSearchingProjectHandle">the project, that is being searched in</param>
        /// <param name="gdSearchingApplication">the guid of the current application</param>
        /// <param name="iProjectHandle">a reference to the project, where the 
        /// visualization was found</param>
        /// <param name="gdObject">a reference to the visualization, which is used in 
        /// the editor</param>
        /// <returns>true, if a visualization has been found, false otherwise</returns>
        public virtual bool FindVisualization(string stPath, int iSearchingProjectHandle,
                                      Guid gdSearchingApplication,
                                      out int iProjectHandle, out Guid gdObject)
        {
            // Passes the application id through with false for the flag, while the overload
            // without an application passes Guid.Empty with true.
            return ObjectUtils.FindObject<IVisualObject>(stPath, iSearchingProjectHandle,
                        gdSearchingApplication, new LibraryInfoCache(), false, out iProjectHandle,
                        out gdObject);
        }
        #endregion

        #region IVisualObjectSearchAlgorithms2 Members

        //-----------------------------------------------------------------------

        /// <summary>
        /// gets the full name of the name of the given visualization (with the application id, when
        /// needed)
        /// </summary>
        /// <param name="iProjectHandle">the handle of the project, which must point to the object
        /// located in gdVisualization</param>
        /// <param name="gdVisualization">the id of the visu element</param>
        /// <param name="iProjectHandleApp">the handle of the project, where the current application
        /// is to be taken from. Is needed if gdApp is set</param>
        /// <param name="gdApp">the current application id, which must be the application of gdVisualization.
        /// can be Guid.Empty, in this case, the (possible first) application in iProjectHandleApp is taken</param>
        /// <returns>the full name of the visu element with the appid, if needed</returns>
        /// <exception cref="System.ArgumentException">if the given ids are wrong</exception>
        public string GetVisualizationPathWithContext(int iProjectHandle, Guid gdVisualization,
                                                      int iProjectHandleApp, Guid gdApp)
        {
            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(
                iProjectHandle, gdVisualization);
            if (!typeof(IVisualObject).IsAssignableFrom(mos.ObjectType))
            {
                throw new ArgumentException("Object identification does not point to a visualization");
            }
            // The application stub is checked only when both a non-negative project handle and a
            // non-empty id are given; otherwise gdApp, possibly Guid.Empty, is passed on
            // unchecked.
            if (iProjectHandleApp >= 0 && gdApp != Guid.Empty)
            {
                IMetaObjectStub mosApp = APEnvironment.ObjectMgr.GetMetaObjectStub(
                    iProjectHandleApp, gdApp);
                if (!typeof(IApplicationObject).IsAssignableFrom(mosApp.ObjectType))
                {
                    throw new ArgumentException("Object identification does not point to a visualization");
                }
            }
            // This calls the two-argument overload, which always passes true as the third argument
            // to GetFullVisuname.
            return GetVisuFullName(mos, gdApp);
        }

        protected virtual string GetVisuFullName(IMetaObjectStub mos, Guid gdSearchingApp)
        {
            return VisuNameUtils.GetFullVisuname(mos, gdSearchingApp, true);
        }

        protected virtual string GetVisuFullName(IMetaObjectStub mos, Guid gdSearchingApp, bool bCheckForVisu)
        {
            return VisuNameUtils.GetFullVisuname(mos, gdSearchingApp, bCheckForVisu);
        }

        /// <summary>
        /// gets the full name of the given object
        /// </summary>
        /// <param name="iProjectHandle">the handle of the project, which must point to the object
        /// located in gdObject</param>
        /// <param name="gdObject">the id of the object</param>
        /// <param name="iProjectHandleApp">the handle of the project, where the current application
        /// is to be taken from. Is needed if gdApp is set</param>
        /// <param name="gdApp">the current application id, which must be the application of gdVisualization.
        /// can be Guid.Empty, in this case, the (possible first) application in iProjectHandleApp is taken</param>
        /// <returns>the full name of the visu element with the appid, if needed</returns>
        /// <exception cref="System.ArgumentException">if the given ids are wrong</exception>
        public string GetObjectPathWithContext(int iProjectHandle, Guid gdObject,
                                                      int iProjectHandleApp, Guid gdApp)
        {
            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(
                iProjectHandle, gdObject);
            // No type check is made on the object itself, so any object kind is accepted; only the
            // application id is validated, and only when both values are set.
            if (iProjectHandleApp >= 0 && gdApp != Guid.Empty)
            {
                IMetaObjectStub mosApp = APEnvironment.ObjectMgr.GetMetaObjectStub(
                    iProjectHandleApp, gdApp);
                if (!typeof(IApplicationObject).IsAssignableFrom(mosApp.ObjectType))
                {
                    throw new ArgumentException("Object identification does not point to an application");
                }
            }
            // False is passed where GetVisualizationPathWithContext passes true, since the object
            // here need not be a visualization.
            return GetVisuFullName(mos, gdApp, false);
        }
        #endregion

        /// <summary>
        /// Each instance builds its own pre-V33 helper, and the two-argument path lookups, the
        /// four-argument GetVisualizationPath and GetLibraryDisplayName all delegate to it, so
        /// those results use the old naming rules even on newer compilers.
        /// </summary>
        IVisualObjectSearchAlgorithms _oldAlgos =
            VisualizationAlgorithmFactory.CreateBefore33Algorithm();
    }
    #endregion

    #region Class VisualizationAlgorithmFactory
    /// <summary>
    /// Chooses the helper from the compiler version when it is called; the result does not change
    /// if the compiler version changes later.
    /// </summary>
    public static class VisualizationAlgorithmFactory
    {
        /// <summary>
        /// Factory class to create an appropriate object to search for visualizations
        /// </summary>
        /// <param name="bIgnoreLibraries">ignore libraries for search</param>
        /// <returns>the proper implementation of IVisualObjectSearchAlgorithms</returns>
        public static IVisualObjectSearchAlgorithms CreateAlgorithm(bool bIgnoreLibraries)
        {
            // Compilers from V33 on get the caching helper, which still delegates its path lookups
            // to a pre-V33 helper.
            if (CompilerVersions.GE_V33)
            {
                return new CachingVisualizationAlgorithmHelper(bIgnoreLibraries);
            }
            // Older compilers get the uncached pre-V33 helper, and bIgnoreLibraries has no effect
            // on it.
            return new Before33VisualizationAlgorithmHelper();
        }

        /// <summary>
        /// Factory class with default parameter
        /// </summary>
        /// <returns>the proper implementation of IVisualObjectSearchAlgorithms</returns>
        public static IVisualObjectSearchAlgorithms CreateAlgorithm()
        {
            if (CompilerVersions.GE_V33)
            {
                return new CachingVisualizationAlgorithmHelper();
            }
            return new Before33VisualizationAlgorithmHelper();
        }

        /// <summary>
        /// Factory class to return pre V33 implementation
        /// </summary>
        /// <returns>the proper implementation of IVisualObjectSearchAlgorithms</returns>
        public static IVisualObjectSearchAlgorithms CreateBefore33Algorithm()
        {
            // Always the pre-V33 helper, whatever the compiler version;
            // VisualizationAlgorithmHelper relies on this for its delegated calls.
            return new Before33VisualizationAlgorithmHelper();
        }
    }
    #endregion

}
