/*
 * Records, for ComboBoxInteger elements, which text list supplies their texts. Check walks the
 * element's type nodes and remembers the text list name from the dynamic-text node. When the
 * sub-range settings or a text-list enumeration node call for it, the name is resolved to a text
 * list object in the element's project or in a library, and each hit is stored as a
 * ComboboxTextlistInfo in the constraint checker cache; no errors are reported here. The name
 * lives in a field across Check calls, so the stTextList node must be visited before the sub-range
 * nodes that use it. The extended Init must run first, because lookups read the meta object, cache
 * and application guid it stores.
 */
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualStyles;
using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Implements IVisualConstraintChecker3 so that the extended Init can hand over the checker
    /// cache, the meta object and the application guid.
    /// </summary>
    internal class ComboboxIntegerFilteredTextsChecker : StlyeBaseConstraintChecker, IVisualConstraintChecker3
    {
        private IVisualErrorHandler _errorHandler;
        /// <summary>
        /// Kept across Check calls and only ever overwritten, never cleared; every lookup in
        /// GetTextlistInfos reads it.
        /// </summary>
        private string _stTextlistName;
        /// <summary>
        /// One cache object for the checker's whole lifetime, passed to every library lookup in
        /// GetTextlistInfos.
        /// </summary>
        private LibraryInfoCache _libCache = new LibraryInfoCache();
        /// <summary>
        /// Application guid taken from the extended Init; used as the device to search under for
        /// local text lists and passed to the library lookups.
        /// </summary>
        private Guid _gdApplication;

        public ComboboxIntegerFilteredTextsChecker()
        {
        }

        /// <summary>
        /// Only the error handler is stored; the extended Init calls this after storing its own
        /// values.
        /// </summary>
        public override void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public override bool CheckOnlyElement()
        {
            return false;
        }

        public override void Check(ITypeNode node, IVisualElem elem, int iElemIndexOrID)
        {
            // Without CompilerVersions.GE_V35_5 the checker does nothing at all, not even remember
            // a name.
            if (!CompilerVersions.GE_V35_5)
            {
                return;
            }

            // Only elements named ComboBoxInteger are examined; nodes of every other element leave
            // the stored name untouched.
            if (elem.ElementName == "ComboBoxInteger")
            {
                if (node.CompletePath.Equals("m_pDynamicText..stTextList"))
                {
                    if (node is IBasicTypeNode && ((IBasicTypeNode)node).Value != null)
                    {
                        _stTextlistName = ((IBasicTypeNode)node).Value.ToString();

                        // A quoted value such as 'Colors' becomes Colors. One quote is removed
                        // from each end, so a bare '' ends as the empty string, which the checks
                        // below treat as no name.
                        if (_stTextlistName.StartsWith("'"))
                        {
                            _stTextlistName = _stTextlistName.Remove(0, 1);
                        }
                        if (_stTextlistName.EndsWith("'"))
                        {
                            _stTextlistName = _stTextlistName.Remove(_stTextlistName.Length - 1, 1);
                        }
                    }
                }

                // With bShowOnlyExistingTexts set to True the list has to be resolved; this relies
                // on the name captured from an earlier node of the walk.
                if (node.CompletePath.Equals("m_SubRange.bShowOnlyExistingTexts") && !string.IsNullOrEmpty(_stTextlistName))
                {
                    if (node is IBasicTypeNode && ((IBasicTypeNode)node).Value != null)
                    {
                        if (((IBasicTypeNode)node).Value.ToString().Equals("True"))
                        {
                            GetTextlistInfos();
                        }
                    }
                }

                // A sub-range switched off (False) also triggers a lookup, so one element stores
                // its text list info twice when both conditions hold.
                if (node.CompletePath.Equals("m_SubRange.bSubRange") && _stTextlistName != null && _stTextlistName.Length > 0)
                {
                    if (node is IBasicTypeNode && ((IBasicTypeNode)node).Value != null)
                    {
                        if (((IBasicTypeNode)node).Value.ToString().Equals("False"))
                        {
                            GetTextlistInfos();
                        }
                    }
                }

                IBasicTypeNode basicNode;
                // Independently of the paths above, any basic node whose value is a text-list
                // enumeration can name a text list too.
                if ((basicNode = node as IBasicTypeNode) != null)
                {
                    ITextListEnumerationInfo textListEnumerationInfo;
                    if ((textListEnumerationInfo = basicNode.Value as ITextListEnumerationInfo) != null)
                    {
                        ITypeNode root;
                        // Climbs to the top of the type tree, because the enabling attribute is
                        // read from the root node and not from this node.
                        for (root = node; root.Parent != null; root = root.Parent) { }

                        // Only enumerations that have a type and are not used as normal enums are
                        // resolved, and only when the root carries ComboBoxIntegerAnalyzeNumVar;
                        // the type's string becomes the text list name.
                        if (textListEnumerationInfo.Type != null && !textListEnumerationInfo.UseAsNormalEnum &&
                            root.Attributes.HasAttribute("ComboBoxIntegerAnalyzeNumVar"))
                        {
                            GetTextListInfosForTextListEnumeration(textListEnumerationInfo.Type.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the meta object and checker cache in base class fields and the application guid
        /// here, then delegates to the basic Init for the error handler.
        /// </summary>
        public void Init(IAvailableTargetProvider[] targetProviders, IVisualErrorHandler errorHandler, IVisualConstraintCheckerCache constraintCheckerCache, IMetaObject metaObject, IVisualizationStyle activeStyle, int nProjectHandle, System.Guid gdApplication, System.Guid gdVisuManager)
        {
            _metaObject = metaObject;
            _constraintCheckerCache = constraintCheckerCache;
            _gdApplication = gdApplication;
            Init(targetProviders, errorHandler);
        }

        /// <summary>
        /// Overwrites the stored name with the enumeration's type name, so later sub-range nodes of
        /// the same element use it as well; an empty name changes nothing.
        /// </summary>
        private void GetTextListInfosForTextListEnumeration(string stTextListName)
        {
            if (string.IsNullOrEmpty(stTextListName))
            {
                return;
            }

            _stTextlistName = stTextListName;
            GetTextlistInfos(true);
        }

        private void GetTextlistInfos()
        {
            GetTextlistInfos(false);
        }

        private void GetTextlistInfos(bool bBelongsToTextListEnumeration)
        {
            // The number of dot-separated segments decides the search: one segment means a text
            // list in the element's own project, more segments mean a path into a library.
            string[] pathSplit = _stTextlistName.Split('.');
            int nProjectHandleElementToCheck = _metaObject.ProjectHandle;
            Guid gdDeviceToCheck = _gdApplication;
            switch (pathSplit.Length)
            {
                case 0:
                    break;
                case 1:
                    // An element outside the primary project needs CompilerVersions.GE_V35_8. Its
                    // name is prefixed with that project's namespace, so namespace N and list
                    // Colors give N.Colors; the info then carries the loaded meta object, and the
                    // search passes Guid.Empty instead of the application guid.
                    int iPrimaryProjectHandle = ((IEngine)APEnvironment.Engine).Projects.PrimaryProject.Handle;
                    bool bAddMetaObject = false;
                    string stTextlistToCheck = _stTextlistName;
                    if (iPrimaryProjectHandle != nProjectHandleElementToCheck)
                    {
                        if (!CompilerVersions.GE_V35_8)
                        {
                            return;
                        }
                        stTextlistToCheck = ProjectHandleToNamespaceMapping.Singleton.GetProjectNamespace(nProjectHandleElementToCheck, _gdApplication) + "." + stTextlistToCheck;
                        bAddMetaObject = true;
                        gdDeviceToCheck = Guid.Empty;
                    }

                    // Enumerations search text list containers. Every implementation in every
                    // container of the project whose name equals the unprefixed name is stored, so
                    // several matches give several entries.
                    if (bBelongsToTextListEnumeration)
                    {
                        foreach (IMetaObjectStub metaObjectStub in Utilities.FindObjectsByType(nProjectHandleElementToCheck, typeof(ITextListObjectContainer)))
                        {
                            IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(metaObjectStub.ProjectHandle, metaObjectStub.ObjectGuid);
                            if (metaObject != null)
                            {
                                ITextListObjectContainer container;
                                if ((container = metaObject.Object as ITextListObjectContainer) != null)
                                {
                                    foreach (ITextListObjectImplementation textList in container.TextListObjectImplementations)
                                    {
                                        if (textList.TextListName.Equals(_stTextlistName))
                                        {
                                            StoreTextListInfo(stTextlistToCheck, nProjectHandleElementToCheck, bAddMetaObject, metaObject.ObjectGuid, true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Plain text lists take the first object stub whose name equals the
                        // unprefixed name and stop searching there.
                        IMetaObjectStub[] texts = Utilities.FindObjectsByType(nProjectHandleElementToCheck, typeof(ITextListObject2),
                                        gdDeviceToCheck);
                        foreach (IMetaObjectStub stub in texts)
                        {
                            if (stub.Name == _stTextlistName)
                            {
                                StoreTextListInfo(stTextlistToCheck, nProjectHandleElementToCheck, bAddMetaObject, stub.ObjectGuid, false);
                                break;
                            }
                        }
                    }

                    break;
                // Two or more segments, such as Lib.Colors, go to the library lookups, again only
                // with CompilerVersions.GE_V35_8.
                default:
                    // Check in library
                    if (!CompilerVersions.GE_V35_8)
                    {
                        return;
                    }
                    // For a path A.B.C this takes C, the last segment.
                    stTextlistToCheck = pathSplit[pathSplit.Length - 1];

                    int iFoundPrjHandle;
                    Guid gdFoundGuid;

                    if (bBelongsToTextListEnumeration)
                    {
                        // The full dotted path goes to the lookup together with the element's
                        // project, the application guid and the shared library cache. The found
                        // project handle and guid locate the container, and each implementation
                        // named like the last segment is stored.
                        if (Utilities.FindTextListObjectContainerInProjectAndLibraryByPath(_stTextlistName, nProjectHandleElementToCheck, _gdApplication, _libCache, false, out iFoundPrjHandle, out gdFoundGuid))
                        {
                            IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(iFoundPrjHandle, gdFoundGuid);
                            if (metaObject != null)
                            {
                                ITextListObjectContainer container;
                                if ((container = metaObject.Object as ITextListObjectContainer) != null)
                                {
                                    foreach (ITextListObjectImplementation textList in container.TextListObjectImplementations)
                                    {
                                        if (textList.TextListName.Equals(stTextlistToCheck))
                                        {
                                            StoreTextListInfoFromLibrary(iFoundPrjHandle, gdFoundGuid, true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same lookup inputs for a plain text list; the found handle and guid come
                        // back through the out parameters.
                        if (Utilities.FindTextlistInProjectAndLibraryByPath(_stTextlistName, nProjectHandleElementToCheck, _gdApplication, _libCache, false, out iFoundPrjHandle, out gdFoundGuid))
                        {
                            // check if last path element is really the name of the textlist
                            if (APEnvironment.ObjectMgr.GetMetaObjectStub(iFoundPrjHandle, gdFoundGuid).Name == stTextlistToCheck)
                            {
                                StoreTextListInfoFromLibrary(iFoundPrjHandle, gdFoundGuid, false);
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Library hits always carry the loaded definition object, and the info is named with the
        /// full dotted name, not the last segment.
        /// </summary>
        private void StoreTextListInfoFromLibrary(int iFoundPrjHandle, Guid gdFoundGuid, bool bBelongsToTextListEnumeration)
        {
            // The cache from the extended Init is used through IVisualConstraintCheckerCache4,
            // which provides the storing call.
            IVisualConstraintCheckerCache4 checkerCache = _constraintCheckerCache as IVisualConstraintCheckerCache4;
            IMetaObject metaObjDefinition = APEnvironment.ObjectMgr.GetObjectToRead(iFoundPrjHandle, gdFoundGuid);
            ComboboxTextlistInfo info = new ComboboxTextlistInfo(_stTextlistName, gdFoundGuid, metaObjDefinition);
            info.BelongsToTextListEnumeration = bBelongsToTextListEnumeration;
            checkerCache.StoreTextlistinfo(info);
        }

        /// <summary>
        /// Local hits read the meta object from the element's project only when bAddMetaObject is
        /// set, which happens when the element lies outside the primary project.
        /// </summary>
        private void StoreTextListInfo(string stTextlist, int nProjectHandleElementToCheck, bool bAddMetaObject, Guid guid, bool bBelongsToTextListEnumeration)
        {
            IVisualConstraintCheckerCache4 checkerCache = _constraintCheckerCache as IVisualConstraintCheckerCache4;
            ComboboxTextlistInfo info = null;
            if (!bAddMetaObject)
            {
                info = new ComboboxTextlistInfo(stTextlist, guid);
            }
            else
            {
                IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandleElementToCheck, guid);
                info = new ComboboxTextlistInfo(stTextlist, guid, metaObject);
            }
            info.BelongsToTextListEnumeration = bBelongsToTextListEnumeration;
            checkerCache.StoreTextlistinfo(info);
        }
    }
}
