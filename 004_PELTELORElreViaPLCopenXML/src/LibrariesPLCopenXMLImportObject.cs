/*
 * Imports the library references of a PLCopen XML libraries element into the library manager
 * object under a given parent. Import validates each Library child and parses its optional flags,
 * placeholder resolution data and literal parameter values. It hands these to AddLibrary, which
 * finds or creates the manager object and adds a managed library or a placeholder, unless one with
 * the same name is already there. Once every Library element is processed, Import locates the
 * manager again, applies customer addData to it and returns its GUID, creating an empty manager
 * when none exists. The factory and the manager's display name are static and shared by all
 * instances.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Schema;

using _3S.ElreVia.LibManObject;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Utilities;

namespace PELTELOR.ElreVia.PLCopenXML
{
    internal class LibrariesPLCopenXMLImportObject : AbstractPLCopenXMLImportObject
    {
        internal LibrariesPLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement)
            : base(parent, rootElement)
        {
        }

        public override IPLCopenXMLImportObject[] Children { get { return null; } }
        public override PLCopenXMLObjectType Type { get { return PLCopenXMLObjectType.Libraries; } }

        /// <summary>
        /// Set once in the static constructor from the factory's name. It is both this object's
        /// Name and the name given to any manager object the import creates.
        /// </summary>
        private static string s_stName;
        public override string Name { get { return s_stName; } }

        private static IObjectFactory s_objectFactory;
        /// <summary>
        /// Default resolver for placeholders that carry no ResolverGuid attribute. AddLibrary also
        /// compares against it to decide whether a missing IPlaceholderLibManItem2 capability
        /// matters.
        /// </summary>
        private static readonly Guid GUID_PLACEHOLDERRESOLUTION;
        /// <summary>
        /// The factory must be fetched before s_stName can read its name, so the assignments keep
        /// this order.
        /// </summary>
        static LibrariesPLCopenXMLImportObject()
        {
            s_objectFactory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(new Guid("{0D8EDE18-D6B2-4ca1-B541-41D7623886A8}"));
            GUID_PLACEHOLDERRESOLUTION = new Guid("{b303f5ce-75ff-4668-a777-7da8debb449c}");
            s_stName = s_objectFactory.Name;
        }

        public override Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter)
        {
            // Only element nodes named Library are processed; text, comments and other elements
            // are skipped.
            foreach (XmlNode libraryNode in RootElement.ChildNodes)
            {
                if (libraryNode.Name != "Library" || libraryNode.NodeType != XmlNodeType.Element)
                    continue;

                XmlElement library_element = (XmlElement)libraryNode;
                // Name and Namespace are mandatory. A missing one throws an XmlSchemaException out
                // of Import, and libraries earlier in the list have already been added by then.
                if (!library_element.HasAttribute("Name"))
                    throw new XmlSchemaException(Properties.Resources.ImportError_Library_NameMissing);
                string stName = library_element.GetAttribute("Name");

                if (!library_element.HasAttribute("Namespace"))
                    throw new XmlSchemaException(Properties.Resources.ImportError_Library_NamespaceMissing);
                string stNamespace = library_element.GetAttribute("Namespace");

                // Each optional flag defaults to false when absent. XmlConvert.ToBoolean accepts
                // only true, false, 1 or 0, and any other text becomes an XmlSchemaException
                // naming that attribute.
                bool bHideWhenReferencedAsDependency = false;
                try { if (library_element.HasAttribute("HideWhenReferencedAsDependency")) bHideWhenReferencedAsDependency = XmlConvert.ToBoolean(library_element.GetAttribute("HideWhenReferencedAsDependency")); }
                catch { throw new XmlSchemaException(Properties.Resources.ImportError_Library_HideWhenReferencedAsDependencyMalformed); }
                bool bPublishSymbolsInContainer = false;
                try { if (library_element.HasAttribute("PublishSymbolsInContainer")) bPublishSymbolsInContainer = XmlConvert.ToBoolean(library_element.GetAttribute("PublishSymbolsInContainer")); }
                catch { throw new XmlSchemaException(Properties.Resources.ImportError_Library_PublishSymbolsInContainerMalformed); }
                bool bSystemLibrary = false;
                try { if (library_element.HasAttribute("SystemLibrary")) bSystemLibrary = XmlConvert.ToBoolean(library_element.GetAttribute("SystemLibrary")); }
                catch { throw new XmlSchemaException(Properties.Resources.ImportError_Library_SystemLibraryMalformed); }
                bool bLinkAll = false;
                try { if (library_element.HasAttribute("LinkAllContent")) bLinkAll = XmlConvert.ToBoolean(library_element.GetAttribute("LinkAllContent")); }
                catch { throw new XmlSchemaException(Properties.Resources.ImportError_Library_LinkAllContentMalformed); }

                // A leading '#' marks a placeholder, e.g. "#Util" is a placeholder named Util.
                // Only then is DefaultResolution required and ResolverGuid read; without
                // ResolverGuid the default resolver is used.
                bool bIsPlaceholder = stName.StartsWith("#");
                string stDefaultResolution = null;
                Guid resolverGuid = GUID_PLACEHOLDERRESOLUTION;
                if (bIsPlaceholder)
                {
                    if (!library_element.HasAttribute("DefaultResolution"))
                        throw new XmlSchemaException(Properties.Resources.ImportError_Library_DefaultResolutionMissing);
                    stDefaultResolution = library_element.GetAttribute("DefaultResolution");
                    // A ResolverGuid that the Guid constructor cannot parse becomes an
                    // XmlSchemaException.
                    try
                    {
                        if (library_element.HasAttribute("ResolverGuid"))
                            resolverGuid = new Guid(library_element.GetAttribute("ResolverGuid"));
                    }
                    catch
                    {
                        throw new XmlSchemaException(Properties.Resources.ImportError_Library_ResolverGuidMalformed);
                    }
                }

                // Parameter values are keyed by name, and a repeated name keeps the last value.
                LDictionary<string, IExpression> parameterValues = new LDictionary<string, IExpression>();
                if (library_element["Parameters"] != null)
                {
                    foreach (XmlNode paramNode in library_element["Parameters"].ChildNodes)
                    {
                        if (paramNode.Name != "Parameter" || paramNode.NodeType != XmlNodeType.Element)
                            continue;

                        XmlElement param_element = (XmlElement)paramNode;
                        if (!param_element.HasAttribute("Name"))
                            throw new XmlSchemaException("ImportError_Parameter_NameMissing");
                        string paramName = param_element.GetAttribute("Name");
                        // GetAttribute yields an empty string for a missing Value, so such
                        // parameters are skipped rather than stored.
                        string stValue = param_element.GetAttribute("Value");

                        if (!string.IsNullOrEmpty(stValue))
                        {
                            // The value is scanned and parsed as a single operand, and only
                            // literal expressions are kept. Any other expression, such as an
                            // identifier, is dropped without a report.
                            IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stValue, false, false, false, false);
                            IExpression node = APEnvironment.LanguageModelMgr.CreateParser(scanner).ParseOperand();

                            if (node is ILiteralExpression)
                                parameterValues[paramName] = node;
                        }
                    }
                }

                // Called once per Library element; AddLibrary looks up or creates the manager
                // object each time.
                AddLibrary(nProjectHandle, parentObjectGuid, stName, stNamespace, bHideWhenReferencedAsDependency, bPublishSymbolsInContainer, bSystemLibrary,
                    stDefaultResolution, resolverGuid, bLinkAll, parameterValues);
            }

            // Get the GUID of the Libraries object
            Guid guid = Guid.Empty;
            // This searches for the manager whose parent is parentObjectGuid. It exists whenever
            // at least one Library element was processed, because AddLibrary creates it when
            // missing.
            foreach (Guid objectGuid in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
            {
                IMetaObjectStub metaObjectStub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid);
                // The manager is recognised by its object type implementing ILibManObject together
                // with its parent; other objects under the same parent are ignored.
                if (typeof(ILibManObject).IsAssignableFrom(metaObjectStub.ObjectType) && metaObjectStub.ParentObjectGuid == parentObjectGuid)
                {
                    IMetaObject metaObject = null;
                    try
                    {
                        // The object is taken for modification so customer addData can be written
                        // into it. The finally block hands it back through SetObject even when
                        // reading addData throws.
                        metaObject = APEnvironment.ObjectMgr.GetObjectToModify(metaObjectStub.ProjectHandle, metaObjectStub.ObjectGuid);
                        ReadCustomerAddData(RootElement["addData"], metaObject.Object, PLCopenXMLObjectType.Libraries, reporter);
                    }
                    finally
                    {
                        APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
                    }

                    // The loop stops at the first match, so with several managers under the same
                    // parent only the first one found receives addData and is returned.
                    guid = objectGuid;
                    break;
                }
            }

            // With no Library elements and no existing manager, an empty manager is created, with
            // addData applied before it is added.
            if (guid == Guid.Empty)
            {
                ILibManObject libManObject = APEnvironment.CreateLibManObject();
                ReadCustomerAddData(RootElement["addData"], libManObject, PLCopenXMLObjectType.Libraries, reporter);

                guid = APEnvironment.ObjectMgr.AddObject(nProjectHandle, parentObjectGuid, Guid.NewGuid(), libManObject, s_stName, -1);
            }

            // The GUID of the manager that was found or created here is returned.
            return guid;
        }

        /// <summary>
        /// Adds one library entry to the manager under parentObjectGuid, first creating that
        /// manager (named s_stName) when none exists. An entry already present is left unchanged,
        /// so importing the same list twice adds nothing. Each attribute is set only through a
        /// capability interface the created item implements. If that interface is missing, a
        /// default value (false, no parameters, the default resolver) is accepted quietly, while a
        /// non-default one throws NotSupportedException.
        /// </summary>
        private static void AddLibrary(int nProjectHandle, Guid parentObjectGuid, string stName, string stNamespace,
            bool bHideWhenReferencedAsDependency, bool bPublishSymbolsInContainer, bool bSystemLibrary,
            string stDefaultResolution, Guid resolverGuid, bool bLinkAll,
            IDictionary<string, IExpression> parameters)
        {
            // Get/create the list of libraries
            Guid guidLibraries = Guid.Empty;
            // The first manager found under the parent is used for every entry.
            foreach (Guid guid in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
            {
                IMetaObjectStub metaObjectStub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, guid);
                if (typeof(ILibManObject).IsAssignableFrom(metaObjectStub.ObjectType) && metaObjectStub.ParentObjectGuid == parentObjectGuid)
                {
                    guidLibraries = guid;
                    break;
                }
            }
            if (guidLibraries == Guid.Empty)
            {
                ILibManObject libraries = APEnvironment.CreateLibManObject();
                guidLibraries = APEnvironment.ObjectMgr.AddObject(nProjectHandle, parentObjectGuid, Guid.NewGuid(), libraries, s_stName, -1);
            }

            // Add library
            if (stName.StartsWith("#"))
            {
                // Placeholder names are compared case-insensitively without the '#', e.g. "#Util"
                // matches an existing placeholder named util. A match also needs the same resolver
                // GUID, unless the existing item lacks IPlaceholderLibManItem2, in which case the
                // name alone counts.
                IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, guidLibraries);
                ILibManObject libraries = (metaObject != null) ? (metaObject.Object as ILibManObject) : null;
                if (libraries != null)
                {
                    foreach (ILibManItem manItem in libraries.GetAllLibraries(false))
                    {
                        IPlaceholderLibManItem placeholder = manItem as IPlaceholderLibManItem;
                        if (placeholder != null)
                        {
                            if (String.Compare(placeholder.PlaceholderName, stName.Substring(1), StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if (!(placeholder is IPlaceholderLibManItem2) || (((IPlaceholderLibManItem2)placeholder).ResolverGuid == resolverGuid))
                                    return;
                            }
                        }
                    }
                }

                // Read access above serves only the duplicate check. The manager is then fetched
                // again for modification, and the finally block returns it through SetObject when
                // it is modifiable, even if a capability check throws before the item is added.
                try
                {
                    metaObject = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, guidLibraries);
                    ILibManObject3 libraries3 = metaObject.Object as ILibManObject3;
                    if (libraries3 == null)
                        throw new System.NotSupportedException("This operation requires ILibManObject3.");

                    // The placeholder is created under the name without '#' and with the
                    // DefaultResolution text.
                    IPlaceholderLibManItem placeholder = libraries3.CreatePlaceholderLibManItem(stName.Substring(1), stDefaultResolution, -1L) as IPlaceholderLibManItem;
                    if (placeholder != null)
                    {
                        placeholder.Namespace = stNamespace;
                        IExtendedLibManItemAttributes extendedAttrs = placeholder as IExtendedLibManItemAttributes;
                        if (extendedAttrs != null)
                        {
                            extendedAttrs.HideWhenReferencedAsDependency = bHideWhenReferencedAsDependency;
                            extendedAttrs.PublishSymbolsInContainer = bPublishSymbolsInContainer;
                        }
                        else if (bHideWhenReferencedAsDependency || bPublishSymbolsInContainer)
                        {
                            throw new System.NotSupportedException("Setting 'HideWhenReferencedAsDependency' or 'PublishSymbolsInContainer' requires at least IExtendedLibManItemAttributes.");
                        }
                        IExtendedLibManItemAttributes2 extendedAttrs2 = placeholder as IExtendedLibManItemAttributes2;
                        if (extendedAttrs2 != null)
                        {
                            extendedAttrs2.SystemLibrary = bSystemLibrary;
                        }
                        else if (bSystemLibrary)
                        {
                            throw new System.NotSupportedException("Adding a placeholder as system library requires at least IExtendedLibManItemAttributes2.");
                        }
                        IPlaceholderLibManItem2 extendedAttrs3 = placeholder as IPlaceholderLibManItem2;
                        if (extendedAttrs3 != null)
                        {
                            extendedAttrs3.ResolverGuid = resolverGuid;
                        }
                        else if (resolverGuid != GUID_PLACEHOLDERRESOLUTION)
                        {
                            throw new System.NotSupportedException("Specifying a resolver GUID requires at least IPlaceholderLibManItem2.");
                        }
                        IExtendedLibManItemAttributes3 extendedAttrs4 = placeholder as IExtendedLibManItemAttributes3;
                        if (extendedAttrs4 != null)
                        {
                            extendedAttrs4.LinkAllContent = bLinkAll;
                        }
                        else if (bLinkAll)
                        {
                            throw new System.NotSupportedException("Link all requires at least IExtendedLibManAttributes3.");
                        }
                        ILibManItem3 extendedAttrs5 = placeholder as ILibManItem3;
                        // Parameters are copied only when the item exposes a non-null parameter
                        // dictionary; an empty parameter set never throws.
                        if (extendedAttrs5 != null && extendedAttrs5.GetParameterValues() != null && parameters != null)
                        {
                            foreach (KeyValuePair<string, IExpression> param in parameters)
                                extendedAttrs5.GetParameterValues()[param.Key] = param.Value;
                        }
                        else if (parameters != null && parameters.Count > 0)
                        {
                            throw new System.NotSupportedException("Parameters require at least ILibManItem3.");
                        }
                        // The item is added last, after every attribute is set, so a failed
                        // capability check leaves the manager without it.
                        libraries3.Add(placeholder);
                    }
                }
                finally
                {
                    if (metaObject != null)
                    {
                        if (metaObject.IsToModify)
                            APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
                    }
                }
            }
            else
            {
                // For managed libraries, a case-insensitive name match is enough to treat the
                // library as already present.
                IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, guidLibraries);
                ILibManObject libraries = (metaObject != null) ? (metaObject.Object as ILibManObject) : null;
                if (libraries != null)
                {
                    foreach (ILibManItem manItem in libraries.GetAllLibraries(false))
                    {
                        if (String.Compare(manItem.Name, stName, StringComparison.OrdinalIgnoreCase) == 0)
                            return;
                    }
                }

                try
                {
                    metaObject = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, guidLibraries);
                    ILibManObject2 libraries2 = metaObject.Object as ILibManObject2;
                    if (libraries2 == null)
                        throw new System.NotSupportedException("This operation requires ILibManObject2.");
                    // The managed item is created from the Name attribute unchanged. The attribute
                    // handling below mirrors the placeholder branch, except that there is no
                    // resolver GUID.
                    ILibManItem manItem = libraries2.CreateManagedLibManItem(stName, -1L);
                    manItem.Namespace = stNamespace;
                    IExtendedLibManItemAttributes extendedAttrs = manItem as IExtendedLibManItemAttributes;
                    if (extendedAttrs != null)
                    {
                        extendedAttrs.HideWhenReferencedAsDependency = bHideWhenReferencedAsDependency;
                        extendedAttrs.PublishSymbolsInContainer = bPublishSymbolsInContainer;
                    }
                    else if (bHideWhenReferencedAsDependency || bPublishSymbolsInContainer)
                    {
                        throw new System.NotSupportedException("Setting 'HideWhenReferencedAsDependency' or 'PublishSymbolsInContainer' requires at least IExtendedLibManItemAttributes.");
                    }
                    IExtendedLibManItemAttributes2 extendedAttrs2 = manItem as IExtendedLibManItemAttributes2;
                    if (extendedAttrs2 != null)
                    {
                        extendedAttrs2.SystemLibrary = bSystemLibrary;
                    }
                    else if (bSystemLibrary)
                    {
                        throw new System.NotSupportedException("Adding a library as system library requires at least IExtendedLibManItemAttributes2.");
                    }
                    IExtendedLibManItemAttributes3 extendedAttrs3 = manItem as IExtendedLibManItemAttributes3;
                    if (extendedAttrs3 != null)
                    {
                        extendedAttrs3.LinkAllContent = bLinkAll;
                    }
                    else if (bLinkAll)
                    {
                        throw new System.NotSupportedException("Link all requires at least IExtendedLibManAttributes3.");
                    }
                    ILibManItem3 extendedAttrs4 = manItem as ILibManItem3;
                    if (extendedAttrs4 != null && extendedAttrs4.GetParameterValues() != null && parameters != null)
                    {
                        foreach (KeyValuePair<string, IExpression> param in parameters)
                            extendedAttrs4.GetParameterValues()[param.Key] = param.Value;
                    }
                    else if (parameters != null && parameters.Count > 0)
                    {
                        throw new System.NotSupportedException("Parameters require at least ILibManItem3.");
                    }
                    libraries2.Add(manItem);
                }
                finally
                {
                    if (metaObject != null)
                    {
                        if (metaObject.IsToModify)
                            APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
                    }
                }
            }
        }

        protected override IObjectFactory ObjectFactory { get { return s_objectFactory; } }

        /// <summary>
        /// The libraries element can be imported only at top level, with no parent object, or below
        /// an application object.
        /// </summary>
        public override bool AcceptsParentObject(IObject obj)
        {
            return (obj == null) || (obj is _3S.ElreVia.ApplicationObject.IApplicationObject);
        }
    }
}
