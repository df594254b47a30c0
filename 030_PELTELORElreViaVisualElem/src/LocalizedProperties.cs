using System;
using System.Collections.Generic;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// delivers localized strings for type specifications
    /// don't rename this type! (It's used by XSL parsing!)
    /// </summary>
    [SystemInterface("PELTELOR.ElreVia.VisualElem")]
    [TypeGuid("{924203C6-FB0F-4fcd-90EE-E77673D2C2AA}")]
    public class LocalizedProperties : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Key for cache
        /// </summary>
        private class Key
        {
            /// <summary>
            /// library id
            /// </summary>
            private string _stLib;
            /// <summary>
            /// The two strings are compared exactly, with case; the text-loader cache by contrast
            /// matches library ids without case.
            /// </summary>
            private string _stDispId;
            public Key(string stLib, string stDispId)
            {
                Debug.Assert(stLib != null);
                Debug.Assert(stDispId != null);
                _stLib = stLib;
                _stDispId = stDispId;
            }
            public override int GetHashCode()
            {
                // Both parts are combined by XOR, so swapping library and id gives the same hash;
                // Equals still tells them apart.
                return _stLib.GetHashCode() ^ _stDispId.GetHashCode();
            }
            /// <summary>
            /// Determines whether the specified object is equal to the current object.
            /// </summary>
            /// <param name="obj">The object to compare with the current object.</param>
            /// <returns>
            /// true if the specified object  is equal to the current object; otherwise, false.
            /// </returns>
            public override bool Equals(object obj)
            {
                Key other = obj as Key;
                if (other == null)
                    return false;
                return (other._stDispId == this._stDispId) && (other._stLib == this._stLib);
            }
        }

        #region Singleton

        private static LocalizedProperties s_Singleton;
        private string _stLanguageIdNeutral;
        private string _stLanguageIdSpecific;


        /// <summary>
        /// Created by the component system; a second instance throws, so Singleton always points at
        /// the first one.
        /// </summary>
        public LocalizedProperties()
        {
            if (s_Singleton != null)
                throw new InvalidOperationException("There must be only one instance of LocalizedProperties");
            // Both culture names are kept: first the specific one, with the two-letter name as
            // fallback.
            _stLanguageIdSpecific = ComponentManager.Singleton.EffectiveCulture.Name;
            _stLanguageIdNeutral = ComponentManager.Singleton.EffectiveCulture.TwoLetterISOLanguageName;
            s_Singleton = this;
        }
        #region ISystemInstanceRequiresInitialization Members

        /// <summary>
        /// Hooks up to events only after all system instances exist, because the profile manager
        /// and project list may not be ready while the constructor runs.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {

            APEnvironment.VisualProfileMgr.AfterActiveProfileChanged += new VisualizationProfileChangedEventHandler(OnAfterActiveProfileChanged);
            APEnvironment.Engine.Projects.BeforePrimaryProjectSwitched += new PrimaryProjectSwitchedEventHandler(OnBeforePrimaryProjectSwitched);
            ComponentManager.Singleton.EffectiveCultureChanged += new EventHandler(OnComponentManagerCultureChanged);
        }

        #endregion

        

        /// <summary>
        /// static instance of LocalizedProperties
        /// </summary>
        public static LocalizedProperties Singleton
        {
            get { return s_Singleton; }
        }
        /// <summary>
        /// culture changed
        /// </summary>
        private void OnComponentManagerCultureChanged(object sender, EventArgs e)
        {
            // Cached texts belong to the old culture, so they are dropped before the culture names
            // are read again.
            InvalidateCache();
            _stLanguageIdSpecific = ComponentManager.Singleton.EffectiveCulture.Name;
            _stLanguageIdNeutral = ComponentManager.Singleton.EffectiveCulture.TwoLetterISOLanguageName;
        }
        /// <summary>
        /// The BeforePrimaryProjectSwitched event handler.
        /// </summary>
        /// <param name="oldProject"></param>
        /// <param name="newProject"></param>
        private void OnBeforePrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            // Libraries and their texts can differ per project, so both caches are emptied on a
            // project switch.
            InvalidateCache();
        }

        /// <summary>
        /// Handles the profile changed event.
        /// </summary>
        private void OnAfterActiveProfileChanged(object sender, VisualizationProfileChangedEventArgs e)
        {
            // Text loaders come from the active profile, so a profile change makes them all stale.
            this.InvalidateCache();
        }
        #endregion

        #region cache
        /// <summary>
        /// Cache of localizations
        /// </summary>
        private Dictionary<Key, string> _dictKey2Localization = new Dictionary<Key, string>();
        /// <summary>
        /// invalidates cache
        /// </summary>
        private void InvalidateCache()
        {
            // Both caches are cleared together, so an old loader cannot refill entries after the
            // change.
            _dictKey2Localization.Clear();
            _dictLibId2TextLoader.Clear();
        }

        /// <summary>
        /// Cache of TextLoaders
        /// </summary>
        private Dictionary<string, IVisualizationTextsLocalization> _dictLibId2TextLoader = new Dictionary<string, IVisualizationTextsLocalization>(StringComparer.OrdinalIgnoreCase);


        #endregion
        
        #region LocalizedProperties method


        /// <summary>
        /// Gets the localized strings for the Name
        /// </summary>
        public string GetName(ITypeNode tn)
        {
            if (tn == null)
                throw new ArgumentNullException("tn");
            string stName = string.Empty;

            // A null or empty node name gives an empty result unless a localized text takes its
            // place.
            if (tn.Name != null  &&  tn.Name.Length > 0)
                stName = tn.Name;

            // A localized text wins only when it is not empty; otherwise the plain name stays.
            ITypeNode3 typeNode = tn as ITypeNode3;
            if (typeNode != null && typeNode.IsLocalizable)
            {
                //the new type nodes are localizable even on IVisualizationNodes
                string stLocalizedName = GetCachedLocalization(typeNode.LibraryId, typeNode.DisplayTextId);

                if (string.IsNullOrEmpty(stLocalizedName) == false)
                    stName = stLocalizedName;
            }
            else if ((tn.Parent == null) || ((tn.Parent is IVisualizationNode) == false))
            {
                //not localizable, (old) unlocalized names
                stName = Obsolete.ObsoletePropertyNames.Singleton[stName];
            }

            return stName;
        }
        /// <summary>
        /// Gets the localized strings for the Description
        /// </summary>
        public string GetDescription(ITypeNode tn)
        {
            if (tn == null)
                throw new ArgumentNullException("tn");
            
            // Nodes without description support always get an empty string.
            INodeWithDescription n = tn as INodeWithDescription;
            if (n != null)
            {
                // Walks up the parents recursively until some ancestor has a description; the root
                // with none gives the empty string.
                if (n.UseParentDescription)
                {
                    // the description should be the description of the parent (if there is any)
                    // if there is none, we must go further up the parent tree...
                    ITypeNode tnParent = tn.Parent;
                    if (tnParent != null)
                    {
                        string stDescription = GetDescription(tnParent);
                        if (string.IsNullOrEmpty(stDescription) == false)
                            return stDescription;
                        // if no description and parent's parent is pointer or array --> show its parent description (i. e. structure)
                        if (string.IsNullOrEmpty(stDescription) && (tnParent.Parent != null) && ((tnParent.Parent is IPointerTypeNode) || (tnParent.Parent is IArrayTypeNode)))
                            return GetDescription(tnParent.Parent);
                    }
                }
                else
                {
                    // we do not want the description of the parent...
                    ITypeNode3 n3 = tn as ITypeNode3;
                    // Looked up only when both ids are known, because GetCachedLocalization throws
                    // on null.
                    if ((n3 != null) && (n3.LibraryId != null) && (n.DescriptionTextId != null))
                    {
                        string stLocalizedDesc = GetCachedLocalization(n3.LibraryId, n.DescriptionTextId);
                        if (string.IsNullOrEmpty(stLocalizedDesc) == false)
                            return stLocalizedDesc;
                    }
                }                
            }
            return string.Empty;
        }
        /// <summary>
        /// Gets the localized name for a directly for this library.
        /// You will get null when the string can't be found.
        /// </summary>
        /// <param name="stLibraryId">The library id.</param>
        /// <param name="stDisplayTextId">The display text id.</param>
        /// <returns></returns>
        /// <remarks>We avoid to use the LibraryId and DisplayTextId properties
        /// on purpose to be able to work with objects that do not implement
        /// that interface.</remarks>
        public string GetLocalizedName(string stLibraryId, string stDisplayTextId)
        {
            // Null ids give null here instead of an exception, unlike the private lookup.
            if ((stLibraryId == null) || (stDisplayTextId == null))
                return null;
            return GetCachedLocalization(stLibraryId, stDisplayTextId);
        }

        /// <summary>
        /// Results are cached per library and text id, including null when nothing was found, so
        /// failed lookups are not repeated until the cache is cleared.
        /// </summary>
        private string GetCachedLocalization(string stLibraryId, string stDisplayTextId)
        {
            if (stLibraryId == null)
                throw new ArgumentNullException("stLibraryId");
            if (stDisplayTextId == null)
                throw new ArgumentNullException("stDisplayTextId");
            // look in cache
            string stValue;
            // A cached null is a real hit, so an earlier miss is returned without asking the
            // loader again.
            if(_dictKey2Localization.TryGetValue(new Key(stLibraryId,stDisplayTextId), out stValue ))
                return stValue;

            // create textloader
            IVisualizationTextsLocalization texts;
            if (_dictLibId2TextLoader.TryGetValue(stLibraryId, out texts) == false)
            {
                // create new one
                try
                {
                    // Any failure while creating or initializing is swallowed; the loader is still
                    // stored, possibly null or only half set up, so the library is not tried again
                    // until the cache is cleared.
                    texts = APEnvironment.CreateActiveProfileLocalizationHelper();
                    texts.Initialize(stLibraryId);
                }
                catch
                {
                }
                _dictLibId2TextLoader.Add(stLibraryId, texts);
            }
            // get localized text and cache
            LocalizationResult result = LocalizationResult.NotFound;
            if (texts != null)
            {
                // The full culture name is tried first, then the two-letter language only when the
                // text is not found; with "de-AT" that means "de-AT" first, then "de".
                stValue = texts.GetLocalizedText(stDisplayTextId, _stLanguageIdSpecific, out result);

                if (result == LocalizationResult.NotFound)
                {
                    //in case of specific culture not found fallback to 2 letter culture name
                    stValue = texts.GetLocalizedText(stDisplayTextId, _stLanguageIdNeutral, out result);
                }
            }
            else
            {
                stValue = null;
            }
            _dictKey2Localization.Add(new Key(stLibraryId, stDisplayTextId), stValue);
            return stValue;
        }
        #endregion
    }
}
