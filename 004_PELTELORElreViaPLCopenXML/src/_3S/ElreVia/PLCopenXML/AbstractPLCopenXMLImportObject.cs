/*
 * Imports PLCopen XML elements into a project's object tree through a shared base for importable
 * objects that handles parentage, display data, insertion and XML-to-text conversion. Subclasses
 * supply Children, Type, Name, ObjectFactory and Import, and their Import code calls AddObject.
 * AddObject checks the parent and inserts either through a folder's structured view node or
 * directly through the object manager, and it resolves name clashes by asking the reporter. Static
 * helpers turn PLCopen XML fragments (data types, values, variable lists, documentation, bodies)
 * into declaration text or implementation objects, and they pass addData blocks to every
 * registered add-data reader so the reader can adjust the result. The object id read from addData
 * in the constructor is reused as the new object's Guid when it parses and is not already taken in
 * the project.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Collections.Generic;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.ActionObject;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DutObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.InterfaceObject;
using _3S.ElreVia.LibManObject;
using _3S.ElreVia.MethodObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.PropertyObject;
using _3S.ElreVia.TaskConfig;
using _3S.ElreVia.TextDocument;
using _3S.ElreVia.TransitionObject;
using _3S.ElreVia.CFCObject;
using _3S.ElreVia.SFCObject;
using _3S.ElreVia.STObject;
using _3S.ElreVia.NWLObject;
using _3S.ElreVia.ImplementationObject;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
	/// <summary>
	/// Base for PLCopen XML import nodes; instances order by Name, case-insensitively, through
	/// CompareTo.
	/// </summary>
	internal abstract class AbstractPLCopenXMLImportObject: IPLCopenXMLImportObject, IComparable<IPLCopenXMLImportObject>
	{
		#region Constructor

		/// <summary>
		/// Stores the parent and element and reads the object id once, so GetNewObjectGuid can
		/// later reuse it; a null rootElement yields a null id because GetObjectIdFromAddData
		/// checks for null.
		/// </summary>
		internal AbstractPLCopenXMLImportObject(IPLCopenXMLImportObject parent, XmlElement rootElement)
		{
			_parent = parent;
			_rootElement = rootElement;
			// The id is the inner text of the first child element of the first addData data entry
			// whose name attribute ends in "/objectid".
			_objectId = GetObjectIdFromAddData(rootElement);
		}

		#endregion

		#region IImportObject Properties

		public IPLCopenXMLImportObject Parent
		{
			get	{ return _parent; }
		}

		public abstract IPLCopenXMLImportObject[] Children { get; }

		public abstract PLCopenXMLObjectType Type { get; }

		public XmlElement RootElement
		{
			get { return _rootElement; }
		}

		public abstract String Name { get; }

		/// <summary>
		/// Falls back to an empty string when the subclass has no factory, so callers can show it
		/// without a null check.
		/// </summary>
		public string TypeDisplayName
		{
			get
			{
				if (ObjectFactory == null)
				{
					return string.Empty;
				}

				return ObjectFactory.Name;
			}
		}

		public Icon Icon
		{
			get
			{
				Icon icon = ObjectFactory != null ? ObjectFactory.SmallIcon : null;
				// Uses the resource icon both when there is no factory and when the factory has no
				// small icon.
				return icon ?? Resources.UnknownObjectType;
			}
		}

		#endregion

		#region IImportObject Methods

		public abstract System.Guid Import(Int32 nProjectHandle, System.Guid parentObjectGuid, IPLCopenXMLImportReporter reporter);

		/// <summary>
		/// Without a factory no parent is ever accepted. With a primary project open, the object
		/// manager's relationship checker decides using that project's handle; otherwise only the
		/// factory's own rule applies.
		/// </summary>
		public virtual bool AcceptsParentObject(IObject obj)
		{
			if (ObjectFactory != null)
			{
				if (APEnvironment.Engine.Projects.PrimaryProject != null)
				{
					return APEnvironment.ObjectMgr.ObjectRelationshipChecker.AcceptsParentObject(APEnvironment.Engine.Projects.PrimaryProject.Handle, ObjectFactory, obj);
				}
				else
				{
					return ObjectFactory.AcceptsParentObject(obj);
				}
			}
			return false;
		}

		#endregion

		#region Methods

		/// <summary>
		/// AddObject.
		/// </summary>
		/// <param name="nProjectHandle">nProjectHandle.</param>
		/// <param name="parentObjectGuid">parentObjectGuid.</param>
		/// <param name="stName">stName.</param>
		/// <param name="obj">obj.</param>
		/// <param name="reporter">reporter.</param>
		/// <returns></returns>
		protected System.Guid AddObject(Int32 nProjectHandle, System.Guid parentObjectGuid, String stName, IObject obj, IPLCopenXMLImportReporter reporter)
		{
			// An empty parent Guid means top level, and the object goes straight to the object
			// manager. Otherwise the parent's meta stub type picks the route: folder parents go
			// through the structured view so that the name check runs against the nearest
			// non-folder ancestor, and any other parent is checked against itself.
			if(parentObjectGuid != System.Guid.Empty)
			{
				IMetaObjectStub poParentStub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, parentObjectGuid);
				if(typeof(IFolderObject).IsAssignableFrom(poParentStub.ObjectType))
				{
					return AddObjectBelowFolder(nProjectHandle, parentObjectGuid, stName, obj, reporter);
				}
				else
				{
					return AddObjectBelowObject(nProjectHandle, parentObjectGuid, stName, obj, reporter);
				}
			}
			else
			{
				return AddObjectBelowObject(nProjectHandle, System.Guid.Empty, stName, obj, reporter);
			}
		}

		/// <summary>
		/// AddObject.
		/// </summary>
		/// <param name="nProjectHandle">nProjectHandle.</param>
		/// <param name="parentObjectGuid">parentObjectGuid.</param>
		/// <param name="stName">stName.</param>
		/// <param name="obj">obj.</param>
		/// <param name="ops">ops.</param>
		/// <param name="reporter">reporter.</param>
		/// <returns></returns>
		protected System.Guid AddObject(Int32 nProjectHandle, System.Guid parentObjectGuid, String stName, IObject obj, IObjectProperty[] ops, IPLCopenXMLImportReporter reporter)
		{
			// The empty Guid signals that the user chose Skip, so there is no object to attach
			// properties to.
			System.Guid objectGuid = AddObject(nProjectHandle, parentObjectGuid, stName, obj, reporter);
			if(objectGuid == System.Guid.Empty)
			{
				return System.Guid.Empty;
			}

			IMetaObject moModify = null;
			try
			{
				// The new object is reopened for modification; null entries in ops are skipped,
				// but ops itself must be non-null once the object is found.
				moModify = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, objectGuid);
				if(moModify != null)
				{
					foreach(IObjectProperty p in ops)
					{
						if (p != null)
						{
							moModify.AddProperty(p);
						}
					}
				}
			}
			finally
			{
				// Writing back in finally keeps properties added before an exception; objects no
				// longer marked for modification are not written.
				if (moModify != null && moModify.IsToModify)
				{
					APEnvironment.ObjectMgr.SetObject(moModify, true);
				}
			}
			return objectGuid;
		}

		/// <summary>
		/// The parent must be a folder object, because the cast throws otherwise; the new object is
		/// inserted into the node that represents this folder in its structured view.
		/// </summary>
		internal System.Guid AddObjectBelowFolder(Int32 nProjectHandle, System.Guid parentObjectGuid, String stName, IObject obj, IPLCopenXMLImportReporter reporter)
		{
			System.Guid conflictingObjectGuid = System.Guid.Empty;

			IFolderObject folder = (IFolderObject) APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, parentObjectGuid).Object;
			ISVNode refNode = APEnvironment.ObjectMgr.GetStructuredView(nProjectHandle, folder.StructuredViewGuid).GetNode(parentObjectGuid);

			ISVNode listRoot;
			// Walks upward from the folder's node to the first node that is not a folder. For
			// example, folder A inside folder B inside object X gives X, so names are checked
			// among X's children; with no such ancestor the check uses Guid.Empty.
			for (listRoot = refNode; listRoot != null; listRoot = listRoot.Parent)
				if (!listRoot.IsFolder)
					break;
			System.Guid rootGuid = (listRoot != null) ? listRoot.ObjectGuid : System.Guid.Empty;

			// GetUniqueName returns a different name and fills conflictingObjectGuid when stName
			// is already used in the object's namespace under rootGuid; an unchanged name means
			// there is no clash.
			string stObjectName = APEnvironment.ObjectMgr.GetUniqueName(nProjectHandle, rootGuid, obj.Namespace, stName, ref conflictingObjectGuid);
			// The Guid is chosen before conflict handling so that the added or replaced report can
			// name the object.
			System.Guid newObjectGuid = GetNewObjectGuid (nProjectHandle);
			if (stName != stObjectName)
			{
				ConflictResolve resolveMode = reporter.ResolveConflict(nProjectHandle, conflictingObjectGuid);
				switch (resolveMode)
				{
				// Keeps both objects by inserting the new one under the suggested unique name,
				// then lets the stored object react to its new name through HandleRenamed; any
				// exception there is swallowed, and the object is still written back if it was
				// fetched.
				case ConflictResolve.AddToStructuredView:
					refNode.AddObject(newObjectGuid, obj, stObjectName, -1);
					IMetaObject moStruct = null;
					try
					{
						moStruct = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, newObjectGuid);
						moStruct.Object.HandleRenamed();
					}
					catch {}
					finally
					{
						if (moStruct != null)
						{
							APEnvironment.ObjectMgr.SetObject(moStruct, true);
						}
					}
					reporter.ReportAdded(nProjectHandle, newObjectGuid);
					return newObjectGuid;
				// The clashing object is removed first so that the original name is free for the
				// new one.
				case ConflictResolve.Replace:
					APEnvironment.ObjectMgr.RemoveObject(nProjectHandle, conflictingObjectGuid);
					refNode.AddObject(newObjectGuid, obj, stName, -1);
					reporter.ReportReplaced(nProjectHandle, newObjectGuid);
					return newObjectGuid;
				// Skip and any unrecognised answer add nothing and return the empty Guid, which
				// the AddObject overload with properties treats as "not added".
				case ConflictResolve.Skip:
				default:
					reporter.ReportSkipped(stName);
					return System.Guid.Empty;
				}
			}

			// No clash: the object is inserted with its requested name.
			refNode.AddObject(newObjectGuid, obj, stName, -1);
			reporter.ReportAdded(nProjectHandle, newObjectGuid);
			return newObjectGuid;
		}

		/// <summary>
		/// Same three-way conflict handling as AddObjectBelowFolder, but the caller supplies the
		/// Guid, the name check runs directly under parentObjectGuid, and insertion goes through
		/// the object manager instead of a structured view node.
		/// </summary>
		internal static System.Guid AddObjectBelowObject(Int32 projectHandle, System.Guid parentObjectGuid, System.Guid newObjectGuid, String name, IObject obj, IPLCopenXMLImportReporter reporter)
		{
			System.Guid conflictingObjectGuid = System.Guid.Empty;
			string uniqueName = APEnvironment.ObjectMgr.GetUniqueName(projectHandle, parentObjectGuid, obj.Namespace, name, ref conflictingObjectGuid);
			if (name != uniqueName)
			{
				ConflictResolve resolveMode = reporter.ResolveConflict(projectHandle, conflictingObjectGuid);
				switch (resolveMode)
				{
					case ConflictResolve.AddToStructuredView:
						APEnvironment.ObjectMgr.AddObject(projectHandle, parentObjectGuid, newObjectGuid, obj, uniqueName, -1);
						IMetaObject moStruct = null;
						try
						{
							moStruct = APEnvironment.ObjectMgr.GetObjectToModify(projectHandle, newObjectGuid);
							moStruct.Object.HandleRenamed();
						}
						catch {}
						finally
						{
							if (moStruct != null)
							{
								APEnvironment.ObjectMgr.SetObject(moStruct, true);
							}
						}
						reporter.ReportAdded(projectHandle, newObjectGuid);
						return newObjectGuid;
					case ConflictResolve.Replace:
						APEnvironment.ObjectMgr.RemoveObject(projectHandle, conflictingObjectGuid);
						APEnvironment.ObjectMgr.AddObject(projectHandle, parentObjectGuid, newObjectGuid, obj, name, -1);
						reporter.ReportReplaced(projectHandle, newObjectGuid);
						return newObjectGuid;
					case ConflictResolve.Skip:
					default:
						reporter.ReportSkipped(name);
						return System.Guid.Empty;
				}
			}

			APEnvironment.ObjectMgr.AddObject(projectHandle, parentObjectGuid, newObjectGuid, obj, name, -1);
			reporter.ReportAdded(projectHandle, newObjectGuid);
			return newObjectGuid;
		}

		/// <summary>
		/// Lets the Guid come from the XML object id when possible, then defers to the static
		/// overload.
		/// </summary>
		internal System.Guid AddObjectBelowObject(Int32 nProjectHandle, System.Guid parentObjectGuid, String stName, IObject obj, IPLCopenXMLImportReporter reporter)
		{
			System.Guid newObjectGuid = GetNewObjectGuid(nProjectHandle);
			return AddObjectBelowObject(nProjectHandle, parentObjectGuid, newObjectGuid, stName, obj, reporter);
		}

		/// <summary>
		/// Convenience form for callers that do not need to know whether the text declares a
		/// persistent variable list.
		/// </summary>
		protected static string GetInterfaceAsPlainText(XmlElement element, bool fromPPXDataElement)
		{
			bool persistent;
			return GetInterfaceAsPlainText(element, fromPPXDataElement, out persistent);
		}

		/// <summary>
		/// Reads declaration text either from addData or from a direct InterfaceAsPlainText child;
		/// it returns null with persistent false when neither exists.
		/// </summary>
		protected static string GetInterfaceAsPlainText(XmlElement element, bool fromPPXDataElement, out bool persistent)
		{
			XmlElement xmlIaPText;
			string interfaceAsPlainText;
			if (fromPPXDataElement)
			{
				xmlIaPText = null;
				// Only the first child element of the first matching data entry is used; the break
				// stops the lazy iterator there.
				foreach (XmlElement addDataData in GetPPXDataElements(element, "/interfaceasplaintext"))
				{
					xmlIaPText = addDataData;
					break;
				}
			}
			else
			{
				xmlIaPText = element["InterfaceAsPlainText"];
			}

			if (xmlIaPText != null)
			{
				// Takes the text of the first child element, with "<br />" converted to line
				// breaks.
				interfaceAsPlainText = ReadPPXFormattedText(xmlIaPText);
			}
			else
			{
				interfaceAsPlainText = null;
			}

			if (interfaceAsPlainText != null)
			{
				persistent = false;
				// Tokenises the text and sets persistent on the first operator token that opens a
				// persistent variable list. The loop ends at end of text or when GetNext returns
				// zero or less, so persistent stays false for text without such a list.
				IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(interfaceAsPlainText, false, false, false, false);
				IToken token;
				TokenType tt;
				while (scanner.GetNext(out token) > 0 && (tt = token.Type) != TokenType.EndOfText)
				{
					if (tt == TokenType.Operator && scanner.GetOperator(token) == Operator.PersistentVarsListOpen)
					{
						persistent = true;
						break;
					}
				}
				return interfaceAsPlainText;
			}
			else
			{
				persistent = false;
				return null;
			}
		}

		/// <summary>
		/// Wraps each direct "data" child element in a Data object. It returns null for a null
		/// element and an empty array when there are no data children, so callers check both null
		/// and length.
		/// </summary>
		public static IData[] GetAddData(XmlElement addDataElement, IPLCopenXMLImportReporter reporter)
		{
			if (addDataElement == null) return null;

			LList<IData> ds = new LList<IData>();
			foreach (XmlNode child in addDataElement.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == "data")
				{
					IData d = new Data((XmlElement) child, reporter);
					ds.Add(d);
				}
			}
			return ds.ToArray();
		}

		/// <summary>
		/// ReadCustomerAddData.
		/// </summary>
		/// <param name="addDataElement">addDataElement.</param>
		/// <param name="obj">obj.</param>
		/// <param name="objectType">objectType.</param>
		/// <param name="reporter">reporter.</param>
		protected static void ReadCustomerAddData(XmlElement addDataElement, IObject obj, PLCopenXMLObjectType objectType, IPLCopenXMLImportReporter reporter)
		{
			// Gathers the data entries the same way as GetAddData and does nothing for a null
			// element.
			if (addDataElement == null) return;

			LList<IData> ds = new LList<IData>();
			foreach (XmlNode child in addDataElement.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == "data")
				{
					IData d = new Data((XmlElement) child, reporter);
					ds.Add(d);
				}
			}

			// Without any data entries no reader is invoked. Otherwise every registered reader is
			// called once, and obj must implement the interface that matches objectType or the
			// cast throws.
			if (ds.Count > 0)
			{
				foreach (IPLCopenXMLAddDataReader reader in APEnvironment.PLCopenXMLAddDataReaders)
				{
					switch (objectType)
					{
						case PLCopenXMLObjectType.Accessor:
							IPropertyAccessorObject pao = (IPropertyAccessorObject) obj;
							reader.ReadAddDataAccessor(ds.ToArray(), ref pao, reporter);
							break;
						case PLCopenXMLObjectType.Action:
							IActionObject ao = (IActionObject) obj;
							reader.ReadAddDataAction(ds.ToArray(), ref ao, reporter);
							break;
						case PLCopenXMLObjectType.Configuration:
							IDeviceObject devo = (IDeviceObject) obj;
							reader.ReadAddDataConfiguration(ds.ToArray(), ref devo, reporter);
							break;
						case PLCopenXMLObjectType.DataType:
							IDUTObject dutDt = (IDUTObject) obj;
							reader.ReadAddDataDataType(ds.ToArray(), ref dutDt, reporter);
							break;
						case PLCopenXMLObjectType.GlobalVars:
							IGVLObject gpl = (IGVLObject) obj;
							reader.ReadAddDataGlobalVars(ds.ToArray(), ref gpl, reporter);
							break;
						case PLCopenXMLObjectType.Interface:
							IInterfaceObject io = (IInterfaceObject) obj;
							reader.ReadAddDataInterface(ds.ToArray(), ref io, reporter);
							break;
						case PLCopenXMLObjectType.LibraryInfo:
							ILibManObject lmo = (ILibManObject) obj;
							reader.ReadAddDataLibraries(ds.ToArray(), ref lmo, reporter);
							break;
						case PLCopenXMLObjectType.Method:
							// Method and Property cover both POU-level and interface-level
							// objects; an obj that implements neither is passed to no reader, and
							// object types missing from this switch get no reader call.
							if (obj is IPOUMethodObject)
							{
								IPOUMethodObject pouMO = (IPOUMethodObject) obj;
								reader.ReadAddDataPOUMethod(ds.ToArray(), ref pouMO, reporter);
							}
							else if (obj is IInterfaceMethodObject)
							{
								IInterfaceMethodObject imo = (IInterfaceMethodObject) obj;
								reader.ReadAddDataInterfaceMethod(ds.ToArray(), ref imo, reporter);
							}
							break;
						case PLCopenXMLObjectType.POU:
							IPOUObject pouO = (IPOUObject) obj;
							reader.ReadAddDataPOU(ds.ToArray(), ref pouO, reporter);
							break;
						case PLCopenXMLObjectType.Property:
							if (obj is IPropertyObject)
							{
								IPropertyObject po = (IPropertyObject) obj;
								reader.ReadAddDataProperty(ds.ToArray(), ref po, reporter);
							}
							else if (obj is IInterfacePropertyObject)
							{
								IInterfacePropertyObject po = (IInterfacePropertyObject) obj;
								reader.ReadAddDataInterfaceProperty(ds.ToArray(), ref po, reporter);
							}
							break;
						case PLCopenXMLObjectType.Resource:
							IApplicationObject aO = (IApplicationObject) obj;
							reader.ReadAddDataResource(ds.ToArray(), ref aO, reporter);
							break;
						case PLCopenXMLObjectType.Task:
							ITaskObject to = (ITaskObject) obj;
							reader.ReadAddDataTask(ds.ToArray(), ref to, reporter);
							break;
						case PLCopenXMLObjectType.Transition:
							ITransitionObject tro = (ITransitionObject) obj;
							reader.ReadAddDataTransition(ds.ToArray(), ref tro, reporter);
							break;
						case PLCopenXMLObjectType.Union:
							IDUTObject dutUn = (IDUTObject) obj;
							reader.ReadAddDataUnion(ds.ToArray(), ref dutUn, reporter);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Starts from a fresh build property and fills flags either from the "/buildproperties"
		/// addData entries or from the element's ExcludeFromBuild attribute plus BuildProperties
		/// children. Text that fails bool.TryParse (which accepts "True" or "false" in any case) is
		/// reported, and the value is left unchanged; later matching elements overwrite earlier
		/// ones.
		/// </summary>
		protected static IBuildProperty GetBuildProperty(XmlElement element, bool bFromPPXDataElement, IPLCopenXMLImportReporter reporter)
		{
			IBuildProperty bp = APEnvironment.CreateBuildProperty();
			bool bValue = false;

			if (bFromPPXDataElement)
			{
				foreach (XmlElement dataEl in GetPPXDataElements(element, "/buildproperties"))
				{
					foreach (XmlNode child in dataEl.ChildNodes)
					{
						if (child is XmlElement && child.Name == "ExcludeFromBuild")
						{
							if (bool.TryParse(child.InnerText, out bValue))
							{
								// When the property supports IBuildProperty3, the local exclude
								// flag is set instead of the plain ExcludeFromBuild.
								IBuildProperty3 bp3 = bp as IBuildProperty3;
								if (bp3 != null)
								{
									bp3.ExcludeFromBuildLocal = bValue;
								}
								else
								{
									bp.ExcludeFromBuild = bValue;
								}
							}
							else
							{
								reporter.ReportError(string.Format(Resources.ImportError_ExcludeFromBuildMalformed, child.InnerText));
							}
						}
						else if (child is XmlElement && child.Name == "ExternalImplementation")
						{
							if (bool.TryParse(child.InnerText, out bValue))
							{
								bp.External = bValue;
							}
							else
							{
								reporter.ReportError(string.Format(Resources.ImportError_ExternalImplementationMalformed, child.InnerText));
							}
						}
						else if (child is XmlElement && child.Name == "EnableSystemCall")
						{
							if (bool.TryParse(child.InnerText, out bValue))
							{
								bp.EnableSystemCall = bValue;
							}
							else
							{
								reporter.ReportError(string.Format(Resources.ImportError_EnableSystemCallMalformed, child.InnerText));
							}
						}
						else if (child is XmlElement && child.Name == "LinkAlways")
						{
							// LinkAlways is only read, and only checked for errors, when the
							// property implements IBuildProperty2; otherwise the element is
							// ignored without a report.
							if (bp is IBuildProperty2)
							{
								if (bool.TryParse(child.InnerText, out bValue))
								{
									((IBuildProperty2)bp).LinkAlways = bValue;
								}
								else
								{
									reporter.ReportError(string.Format(Resources.ImportError_LinkAlwaysMalformed, child.InnerText));
								}
							}
						}
						else if (child is XmlElement && child.Name == "CompilerDefines")
						{
							// Compiler defines are copied as raw text, without checking.
							bp.CompilerDefines = child.InnerText;
						}
					}
				}
			}
			else
			{
				// The attribute is read before the BuildProperties children, so an
				// ExcludeFromBuild child element overrides it.
				if (element.HasAttribute("ExcludeFromBuild"))
				{
					if (bool.TryParse(element.GetAttribute("ExcludeFromBuild"), out bValue))
					{
						IBuildProperty3 bp3 = bp as IBuildProperty3;
						if (bp3 != null)
						{
							bp3.ExcludeFromBuildLocal = bValue;
						}
						else
						{
							bp.ExcludeFromBuild = bValue;
						}
					}
					else
					{
						reporter.ReportError(string.Format(Resources.ImportError_ExcludeFromBuildAttributeMalformed, element.GetAttribute("ExcludeFromBuild")));
					}
				}

				// Every BuildProperties child is processed, so with several of them the last value
				// for each flag wins.
				foreach (XmlNode child in element.ChildNodes)
				{
					if (child is XmlElement && child.Name == "BuildProperties")
					{
						foreach (XmlNode grandChild in child.ChildNodes)
						{
							if (grandChild is XmlElement && grandChild.Name == "ExcludeFromBuild")
							{
								if (bool.TryParse(grandChild.InnerText, out bValue))
								{
									IBuildProperty3 bp3 = bp as IBuildProperty3;
									if (bp3 != null)
									{
										bp3.ExcludeFromBuildLocal = bValue;
									}
									else
									{
										bp.ExcludeFromBuild = bValue;
									}
								}
								else
								{
									reporter.ReportError(string.Format(Resources.ImportError_ExcludeFromBuildMalformed, grandChild.InnerText));
								}
							}
							else if (grandChild is XmlElement && grandChild.Name == "ExternalImplementation")
							{
								if (bool.TryParse(grandChild.InnerText, out bValue))
								{
									bp.External = bValue;
								}
								else
								{
									reporter.ReportError(string.Format(Resources.ImportError_ExternalImplementationMalformed, grandChild.InnerText));
								}
							}
							else if (grandChild is XmlElement && grandChild.Name == "EnableSystemCall")
							{
								if (bool.TryParse(grandChild.InnerText, out bValue))
								{
									bp.EnableSystemCall = bValue;
								}
								else
								{
									reporter.ReportError(string.Format(Resources.ImportError_EnableSystemCallMalformed, grandChild.InnerText));
								}
							}
							else if (grandChild is XmlElement && grandChild.Name == "LinkAlways")
							{
								if (bp is IBuildProperty2)
								{
									if (bool.TryParse(grandChild.InnerText, out bValue))
									{
										((IBuildProperty2)bp).LinkAlways = bValue;
									}
									else
									{
										reporter.ReportError(string.Format(Resources.ImportError_LinkAlwaysMalformed, grandChild.InnerText));
									}
								}
							}
							else if (grandChild is XmlElement && grandChild.Name == "CompilerDefines")
							{
								bp.CompilerDefines = grandChild.InnerText;
							}
						}
					}
				}
			}

			return bp;
		}

		protected static IObjectProperty GetSIL2EVLObjectProperty(XmlElement element, IPLCopenXMLImportReporter reporter)
		{
			// Creates the property only when the PLCopen-namespaced path
			// addData/data/SIL2ObjectProperties/IsEVL exists; any exception, for example from the
			// XPath lookup or the creation call, leaves the result null.
			IObjectProperty op = null;
			try
			{
				XmlNamespaceManager nsm = new XmlNamespaceManager(element.OwnerDocument.NameTable);
				nsm.AddNamespace("t", "http://www.plcopen.org/xml/tc6_0200");

				if (element.SelectSingleNode("t:addData/t:data/t:SIL2ObjectProperties/t:IsEVL", nsm) != null)
				{
					op = APEnvironment.TryCreateSIL2EVLObjectProperty();
				}
			}
			catch
			{
			}
			return op;
		}

		protected static IObjectProperty GetSIL2ObjectProperty(XmlElement element, IPLCopenXMLImportReporter reporter)
		{
			// A property is requested for each IsNonSafePRG child whose text parses as a boolean;
			// creation failures are swallowed, and the result is null when no such child exists.
			IObjectProperty op = null;
			bool bValue = false;
			foreach (XmlElement addDataConfigList in GetPPXDataElements(element, "/sil2objectproperties"))
			{
				foreach (XmlNode child in addDataConfigList.ChildNodes)
				{
					if (child is XmlElement && child.Name == "IsNonSafePRG")
					{
						if (bool.TryParse(child.InnerText, out bValue))
						{
							try
							{
								op = APEnvironment.TryCreateSIL2ObjectProperty();
							}
							catch
							{
							}
						}
					}
				}
			}
			return op;
		}

		/// <summary>
		/// Gets SFC-specific object properties.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="reporter"></param>
		protected static ISFCProperty2 GetSFCObjectProperty(XmlElement element, IPLCopenXMLImportReporter reporter)
		{
			// The settings object is created lazily on the first child element, so the result is
			// null when no "/sfcsettings" data has element children; unknown element names still
			// cause creation but set nothing.
			ISFCProperty2 sfcProperties = null;
			bool bValue = false;
			foreach (XmlElement addDataConfigList in GetPPXDataElements(element, "/sfcsettings"))
			{
				foreach (XmlNode child in addDataConfigList.ChildNodes)
				{
					if (child is XmlElement)
					{
						if (sfcProperties == null)
						{
							sfcProperties = APEnvironment.CreateSFCSettingsProperty();
						}

						string value = child.InnerText;
						string stKey = child.Name;
						switch (stKey)
						{
							case "LibTitle":
								sfcProperties.LibTitle = value;
								break;
							case "LibCompany":
								sfcProperties.LibCompany = value;
								break;
							case "LibVersion":
								sfcProperties.LibVersion = value;
								break;
							case "LibNamespace":
								sfcProperties.LibNamespace = value;
								break;
							// Malformed booleans are reported and leave the previous setting in
							// place.
							case "CalcActiveTransOnly":
								if (bool.TryParse(value, out bValue) == true)
								{
									sfcProperties.CalcActiveTransOnly = bValue;
								}
								else
								{
									reporter.ReportError(string.Format(Resources.ImportError_SFCCalculateActiveTransOnlyMalformed, child.InnerText));
								}
								break;
							case "UseDefaults":
								if (bool.TryParse(value, out bValue) == true)
								{
									sfcProperties.UseDefaults = bValue;
								}
								else
								{
									reporter.ReportError(string.Format(Resources.ImportError_SFCUseDefaultsMalformed, child.InnerText));
								}
								break;
							// Each child element's name must match a Flags member exactly, because
							// this Enum.TryParse overload is case-sensitive; unmatched names get a
							// warning and are skipped.
							case "Flags":
								foreach (XmlNode flag in child.ChildNodes)
								{
									if (flag is XmlElement)
									{
										XmlElement element2 = flag as XmlElement;
										Flags flagName;
										if (Enum.TryParse(element2.Name, out flagName) == true)
										{
											// Declare and Use default to false when the attribute
											// is missing or malformed, so the flag data is always
											// overwritten for a recognised flag.
											bool declareVariables = false;
											bool useFlag = false;
											if (element2.HasAttribute("Declare"))
											{
												string s = element2.GetAttribute("Declare");
												if (bool.TryParse(s, out bValue) == true)
												{
													declareVariables = bValue;
												}
												else
												{
													reporter.ReportError(string.Format(Resources.ImportError_SFCDeclareAttributeForFlagMalformed, element2.Name, s));
												}
											}
											if (element2.HasAttribute("Use"))
											{
												string s = element2.GetAttribute("Use");
												if (bool.TryParse(s, out bValue) == true)
												{
													useFlag = bValue;
												}
												else
												{
													reporter.ReportError(string.Format(Resources.ImportError_SFCUseAttributeForFlagMalformed, element2.Name, s));
												}
											}

											ISFCPropertyFlagData ssfd = sfcProperties.GetFlagData(flagName);
											ssfd.Declare = declareVariables;
											ssfd.Use = useFlag;
										}
										else
										{
											reporter.ReportWarning(string.Format(Resources.ImportWarning_SFCUnknownFlagIgnored, element2.Name));
										}
									}
								}
								break;
						}
					}
				}
			}

			return sfcProperties;
		}

		/// <summary>
		/// Converts the first child element of a PLCopen type element into IEC declaration text and
		/// returns at once, so later siblings are ignored. The array, subrange, pointer and enum
		/// cases call this method recursively for their base types, passing no enum documentation.
		/// </summary>
		protected static string ReadPPXDataType(XmlElement element, IDictionary<string, string> enumValueDocumentation, IPLCopenXMLImportReporter reporter)
		{
			foreach (XmlNode child in element.ChildNodes)
			{
				if (child is XmlElement)
				{
					string stName;
					switch (child.Name)
					{
						case "BOOL":
						case "BYTE":
						case "WORD":
						case "DWORD":
						case "LWORD":
						case "SINT":
						case "INT":
						case "DINT":
						case "LINT":
						case "USINT":
						case "UINT":
						case "UDINT":
						case "ULINT":
						case "REAL":
						case "LREAL":
						case "TIME":
						case "DATE":
						case "DT":
						case "TOD":
							stName = child.Name;
							break;
						// Lower-case PLCopen names become upper-case keywords: a string element
						// with length 80 yields "STRING(80)", and without a length it yields
						// "STRING".
						case "string":
						case "wstring":
							if (((XmlElement)child).HasAttribute("length"))
							{
								stName = child.Name.ToUpperInvariant() + "(" + ((XmlElement)child).GetAttribute("length") + ")";
							}
							else
							{
								stName = child.Name.ToUpperInvariant();
							}
							break;
						// Dimensions are joined in document order. For example, dimensions 0..9
						// and 1..3 with an INT base type yield "ARRAY[0..9, 1..3] OF INT"; a
						// missing baseType leaves nothing after "OF ".
						case "array":
							LStringBuilder sbDimensions = new LStringBuilder();
							string stBaseType = string.Empty;
							foreach (XmlNode cchild in child.ChildNodes)
							{
								if (cchild is XmlElement && cchild.Name == "dimension")
								{
									string lower = ((XmlElement)cchild).GetAttribute("lower");
									string upper = ((XmlElement)cchild).GetAttribute("upper");
									if (sbDimensions.Length > 0) sbDimensions.Append(", ");
									sbDimensions.Append(lower);
									sbDimensions.Append("..");
									sbDimensions.Append(upper);
								}
								else if (cchild is XmlElement && cchild.Name == "baseType")
								{
									stBaseType = ReadPPXDataType((XmlElement)cchild, null, reporter);
								}
							}
							stName = "ARRAY[" + sbDimensions + "] OF " + stBaseType;
							break;
						// Uses the name attribute, and every registered reader may rewrite that
						// name from the derived element's addData.
						case "derived":
							string stDerivedName = ((XmlElement)child).GetAttribute("name");
							IData[] dataDerived = GetAddData(child["addData"], reporter);
							if (dataDerived != null && dataDerived.Length > 0)
							{
								foreach (IPLCopenXMLAddDataReader reader in APEnvironment.PLCopenXMLAddDataReaders)
								{
									reader.ReadAddDataDerived(dataDerived, ref stDerivedName, reporter);
								}
							}
							stName = stDerivedName;
							break;
						// Each value is written on its own line as a tab plus its name, with an
						// optional " := value", and a comma ends every line except the last.
						// Documentation looked up by value name is placed as indented "///" lines
						// before the value. For example, RED and GREEN=2 with an INT base type
						// yield a parenthesised list followed by " INT".
						case "enum":
							LStringBuilder sbEnumValues = new LStringBuilder();
							XmlElement valuesEl = child["values"];
							if (valuesEl != null)
							{
								foreach (XmlNode grandChild in valuesEl.ChildNodes)
								{
									if (grandChild is XmlElement && grandChild.Name == "value")
									{
										if (sbEnumValues.Length > 0)
											sbEnumValues.AppendLine(",");
										string name = ((XmlElement)grandChild).GetAttribute("name");
										string documentation = null;
										if (enumValueDocumentation != null)
										{
											enumValueDocumentation.TryGetValue(name, out documentation);
										}

										documentation = GetDocumentation(documentation, true);
										if (documentation != null)
										{
											sbEnumValues.Append(documentation);
										}
										sbEnumValues.Append("\t" + name);
										if (((XmlElement)grandChild).HasAttribute("value"))
										{
											sbEnumValues.Append(" := ");
											sbEnumValues.Append(((XmlElement)grandChild).GetAttribute("value"));
										}
									}
								}
							}
							else
							{
								// A missing values element is reported, but an empty parenthesised
								// list is still returned.
								reporter.ReportError(Resources.ImportError_Enum_ValuesMissing);
							}
							string stBaseType2 = string.Empty;
							if (child["baseType"] != null)
							{
								stBaseType2 = " " + ReadPPXDataType(child["baseType"], null, reporter);
							}
							stName = "(" + Environment.NewLine + sbEnumValues + Environment.NewLine + ")" + stBaseType2;
							break;
						case "struct":
							IData[] varListData;
							// Structs reuse the variable-list reader with STRUCT and END_STRUCT;
							// the struct's addData goes to every reader together with the element
							// name "struct".
							string stVarList = ReadPPXVarListPlain((XmlElement) child, "STRUCT", "END_STRUCT", out varListData, reporter);
							if (varListData != null && varListData.Length > 0)
							{
								foreach (IPLCopenXMLAddDataReader reader in APEnvironment.PLCopenXMLAddDataReaders)
								{
									reader.ReadAddDataVarList(varListData, child.Name, ref stVarList, reporter);
								}
							}
							stName = stVarList;
							break;
						// For example, range -10..10 with an INT base type yields "INT(-10..10)";
						// a missing range or base type is reported and gives an empty string.
						case "subrangeSigned":
						case "subrangeUnsigned":
							XmlElement rangeEl = child["range"];
							if (rangeEl == null)
							{
								reporter.ReportError(Resources.ImportError_SubrangeSigned_RangeMissing);
								stName = string.Empty;
								break;
							}
							string lowerSub = rangeEl.GetAttribute("lower");
							string upperSub = rangeEl.GetAttribute("upper");
							XmlElement basetypeSubEl = child["baseType"];
							if (basetypeSubEl == null)
							{
								reporter.ReportError(Resources.ImportError_SubrangeSigned_BaseTypeMissing);
								stName = string.Empty;
								break;
							}
							string basetypeSub = ReadPPXDataType(basetypeSubEl, null, reporter);
							stName = basetypeSub + "(" + lowerSub + ".." + upperSub + ")";
							break;
						case "pointer":
							XmlElement basetypeEl = child["baseType"];
							if (basetypeEl == null)
							{
								reporter.ReportError(Resources.ImportError_Pointer_BaseTypeMissing);
								stName = string.Empty;
								break;
							}
							string basetype = ReadPPXDataType(basetypeEl, null, reporter);
							// For example, an INT base type yields "POINTER TO INT".
							stName = "POINTER TO " + basetype;
							break;
						default:
							reporter.ReportError(Resources.ImportError_UnknownPPXDataType);
							stName = string.Empty;
							break;
					}
					return stName;
				}
			}
			// Reached only when the element has no child element at all.
			reporter.ReportError(Resources.ImportError_UnknownPPXDataType);
			return string.Empty;
		}

		/// <summary>
		/// Converts the first child element of a PLCopen value into literal text, and recurses
		/// because each nested value element wraps its own value child.
		/// </summary>
		protected static string ReadPPXValue(XmlElement element, IPLCopenXMLImportReporter reporter)
		{
			foreach (XmlNode child in element.ChildNodes)
			{
				if (child is XmlElement)
				{
					string stValue;
					switch (child.Name)
					{
						case "simpleValue":
							stValue = ((XmlElement)child).GetAttribute("value");
							break;
						case "arrayValue":
							LStringBuilder sbArray = new LStringBuilder();
							foreach (XmlNode arrayChild in child.ChildNodes)
							{
								if (arrayChild is XmlElement && ((XmlElement)arrayChild).Name == "value")
								{
									if (sbArray.Length > 0) sbArray.Append(", ");
									// A repetition count wraps the value: repetitionValue 3 around
									// value 0 gives "3(0)", so a full array might read "[3(0),
									// 1]".
									string stRepValue = ((XmlElement)arrayChild).GetAttribute("repetitionValue");
									string stArrayChildValue = ReadPPXValue((XmlElement)arrayChild, reporter);
									if (string.IsNullOrEmpty(stRepValue))
									{
										sbArray.Append(stArrayChildValue);
									}
									else
									{
										sbArray.Append(stRepValue + "(" + stArrayChildValue + ")");
									}
								}
							}
							stValue = "[" + sbArray.ToString() + "]";
							break;
						case "structValue":
							LStringBuilder sbStruct = new LStringBuilder();
							foreach (XmlNode structChild in child.ChildNodes)
							{
								if (structChild is XmlElement && ((XmlElement)structChild).Name == "value")
								{
									if (sbStruct.Length > 0) sbStruct.Append(", ");
									// Struct members become named assignments, for example "(x :=
									// 1, y := 2)".
									string stMember = ((XmlElement)structChild).GetAttribute("member");
									string stStructChildValue = ReadPPXValue((XmlElement)structChild, reporter);
									sbStruct.Append(stMember + " := " + stStructChildValue);
								}
							}
							stValue = "(" + sbStruct.ToString() + ")";
							break;
						default:
							reporter.ReportError(Resources.ImportError_UnknownPPXValue);
							stValue = string.Empty;
							break;
					}
					return stValue;
				}
			}
			reporter.ReportError(Resources.ImportError_UnknownPPXValue);
			return string.Empty;
		}

		/// <summary>
		/// Adds CONSTANT, RETAIN and PERSISTENT to the opener from the list's attributes, then
		/// delegates the body to ReadPPXVarListPlain. A name is only warned about when bIgnoreName
		/// is set; it is never written out.
		/// </summary>
		protected static string ReadPPXVarList(XmlElement element, string stOpener, string stCloser, bool bIgnoreName, out bool bPersistent, out IData[] addDataVarList, IPLCopenXMLImportReporter reporter)
		{
			string stName = element.GetAttribute("name");
			if (bIgnoreName && !string.IsNullOrEmpty(stName))
			{
				reporter.ReportWarning(Resources.ImportWarning_PPXVarList_NameIgnored);
			}

			bool bConstant = false;
			try
			{
				if (element.HasAttribute("constant"))
				{
					// XmlConvert.ToBoolean accepts only "true", "false", "1" or "0" (surrounding
					// whitespace allowed); other text throws and is reported, and the flag keeps
					// its default.
					bConstant = XmlConvert.ToBoolean(element.GetAttribute("constant"));
				}
			}
			catch
			{
				reporter.ReportError(Resources.ImportError_PPXVarList_ConstantMalformed);
			}

			bool bRetain = false;
			try
			{
				if (element.HasAttribute("retain"))
				{
					bRetain = XmlConvert.ToBoolean(element.GetAttribute("retain"));
				}
			}
			catch
			{
				reporter.ReportError(Resources.ImportError_PPXVarList_RetainMalformed);
			}

			try
			{
				// nonretain is read after retain, so it wins when both are present: retain="true"
				// with nonretain="true" gives no RETAIN.
				if (element.HasAttribute("nonretain"))
				{
					bRetain = !XmlConvert.ToBoolean(element.GetAttribute("nonretain"));
				}
			}
			catch
			{
				reporter.ReportError(Resources.ImportError_PPXVarList_NonretainMalformed);
			}

			bPersistent = false;
			try
			{
				if (element.HasAttribute("persistent"))
				{
					bPersistent = XmlConvert.ToBoolean(element.GetAttribute("persistent"));
				}
			}
			catch
			{
				reporter.ReportError(Resources.ImportError_PPXVarList_PersistentMalformed);
			}

			try
			{
				// nonpersistent likewise overrides persistent, and the final value is also handed
				// back through bPersistent.
				if (element.HasAttribute("nonpersistent"))
				{
					bPersistent = !XmlConvert.ToBoolean(element.GetAttribute("nonpersistent"));
				}
			}
			catch
			{
				reporter.ReportError(Resources.ImportError_PPXVarList_NonpersistentMalformed);
			}

			// Keywords are appended in a fixed order; for example, VAR_GLOBAL with constant and
			// persistent set becomes "VAR_GLOBAL CONSTANT PERSISTENT".
			if (bConstant) stOpener += " CONSTANT";
			if (bRetain) stOpener += " RETAIN";
			if (bPersistent) stOpener += " PERSISTENT";

			return ReadPPXVarListPlain(element, stOpener, stCloser, out addDataVarList, reporter);
		}

		protected static string ReadPPXVarListPlain(XmlElement element, string stOpener, string stCloser, out IData[] addDataVarList, IPLCopenXMLImportReporter reporter)
		{
			LStringBuilder sbTotal = new LStringBuilder();
			IEnumerable<string> attributes = GetAttributesFromAddData(element);
			if (attributes != null)
			{
				foreach (string stAttribute in attributes)
				{
					sbTotal.AppendLine(stAttribute);
				}
			}
			sbTotal.Append(stOpener);
			sbTotal.AppendLine();

			// The list's own addData is handed back to the caller, which decides which readers see
			// it; this method does not forward it.
			addDataVarList = GetAddData(element["addData"], reporter);

			foreach (XmlNode child in element.ChildNodes)
			{
				if (child is XmlElement)
				{
					if (child.Name == "variable")
					{
						string stName = ((XmlElement)child).GetAttribute("name");
						string stAt = ((XmlElement)child).GetAttribute("address");
						XmlElement elType = child["type"];
						// A variable without a type element is reported and left out, while the
						// remaining variables are still written.
						if (elType == null)
						{
							reporter.ReportError(Resources.ImportError_Variable_TypeMissing);
							continue;
						}
						string stType = ReadPPXDataType(elType, null, reporter);
						string stInitialValue = null;
						if (child["initialValue"] != null)
						{
							stInitialValue = ReadPPXValue(child["initialValue"], reporter);
						}
						// Input assignments go in parentheses after the type; for example, type
						// FB_X with "a := 1" and "2" gives "FB_X(a := 1, 2)". A null result means
						// there are no parentheses.
						IEnumerable<string> enAssignments = GetInputAssignmentsFromAddData((XmlElement)child);
						IEnumerable<string> attributes2 = GetAttributesFromAddData((XmlElement)child);

						if (child["documentation"] != null)
						{
							string stVarPPXDoc = ReadPPXFormattedText(child["documentation"]);
							stVarPPXDoc = GetDocumentation(stVarPPXDoc, true);
							if (stVarPPXDoc != null)
							{
								sbTotal.Append(stVarPPXDoc);
							}
						}

						LStringBuilder sbDeclaration = new LStringBuilder();
						if (attributes2 != null)
						{
							foreach (string stAttribute in attributes2)
							{
								sbDeclaration.AppendLine("\t" + stAttribute);
							}
						}
						sbDeclaration.Append("\t");
						sbDeclaration.Append(stName);
						if (!string.IsNullOrEmpty(stAt))
						{
							sbDeclaration.Append(" AT " + stAt);
						}
						sbDeclaration.Append(": ");
						sbDeclaration.Append(stType);
						if (enAssignments != null)
						{
							sbDeclaration.Append("(");
							bool bFirstRun = true;
							foreach (string stAssigment in enAssignments)
							{
								if (bFirstRun) bFirstRun = false;
								else sbDeclaration.Append(", ");
								sbDeclaration.Append(stAssigment);
							}
							sbDeclaration.Append(")");
						}
						if (!string.IsNullOrEmpty(stInitialValue))
						{
							sbDeclaration.Append(" := " + stInitialValue);
						}
						sbDeclaration.Append(";");

						string stVariable = sbDeclaration.ToString();
						IData[] varAddDatas = GetAddData(child["addData"], reporter);
						if (varAddDatas != null && varAddDatas.Length > 0)
						{
							foreach (IPLCopenXMLAddDataReader reader in APEnvironment.PLCopenXMLAddDataReaders)
							{
								// Readers may rewrite the whole declaration; they receive the list
								// element's name, not the variable's, as context.
								reader.ReadAddDataVariable(varAddDatas, element.Name, ref stVariable, reporter);
							}
						}

						sbTotal.Append(stVariable);
						sbTotal.AppendLine();
					}
					else if(child.Name=="documentation")
					{
						// List documentation is not indented, unlike variable documentation.
						string stDoc = ReadPPXFormattedText((XmlElement)child);
						stDoc = GetDocumentation(stDoc, false);
						if (stDoc != null)
						{
							sbTotal.Insert(0, stDoc);
						}
					}
				}
			}
			sbTotal.Append(stCloser);

			return sbTotal.ToString();
		}

		/// <summary>
		/// Reads PPX formatted text, i.e. &lt;xhtml:p&gt;...&lt;/xhtml:p&gt;
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		protected static string ReadPPXFormattedText(XmlElement element)
		{
			// Returns the text of the first child element, usually an xhtml paragraph, or an empty
			// string when there is none. Only the literal "<br />" form is turned into CRLF, and
			// this rewrites the source element's InnerXml, so later reads of the same element see
			// the converted text.
			foreach (XmlNode child2 in element.ChildNodes)
			{
				if (child2 is XmlElement)
				{
					string stInnerXml = ((XmlElement)child2).InnerXml;
					if (stInnerXml.Contains("<br />"))
					{
						((XmlElement)child2).InnerXml = stInnerXml.Replace("<br />", "\r\n");
					}

					return ((XmlElement)child2).InnerText;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns the first element yielded for "/objectid", or null when there is none or the
		/// element is null.
		/// </summary>
		protected static string GetObjectIdFromAddData(XmlElement element)
		{
			if (element != null)
			{
				foreach (XmlElement objectId in GetPPXDataElements(element, "/objectid"))
				{
					return objectId.InnerText;
				}
			}
			return null;
		}

		/// <summary>
		/// Entries with a blank Value are dropped, and a blank Name gives a positional value
		/// instead of "name := value". The result is null rather than empty when nothing qualifies,
		/// which callers use to leave out the parentheses.
		/// </summary>
		protected static IEnumerable<string> GetInputAssignmentsFromAddData(XmlElement element)
		{
			LList<string> inputAssignments = null;
			if (element != null)
			{
				foreach (XmlElement inputAssignmentsList in GetPPXDataElements(element, "/inputassignments"))
				{
					foreach (XmlNode inputAssignment in inputAssignmentsList.ChildNodes)
					{
						if (inputAssignment is XmlElement && inputAssignment.Name == "InputAssignment")
						{
							string name = null;
							if (inputAssignment["Name"] != null)
							{
								name = inputAssignment["Name"].InnerText;
							}
							string value = null;
							if (inputAssignment["Value"] != null)
							{
								value = inputAssignment["Value"].InnerText;
							}

							if (!string.IsNullOrWhiteSpace(value))
							{
								string assignment;
								if (string.IsNullOrWhiteSpace(name))
								{
									assignment = value;
								}
								else
								{
									assignment = string.Format("{0} := {1}", name, value);
								}
								if (inputAssignments == null)
								{
									inputAssignments = new LList<string>();
								}
								inputAssignments.Add(assignment);
							}
						}
					}
				}
			}
			return inputAssignments;
		}

		protected static IEnumerable<string> GetAttributesFromAddData(XmlElement element)
		{
			LList<string> attributes = null;
			if (element != null)
			{
				foreach (XmlElement attributesList in GetPPXDataElements(element, "/attributes"))
				{
					foreach (XmlNode attribute in attributesList.ChildNodes)
					{
						if (attribute is XmlElement && attribute.Name == "Attribute")
						{
							string name = ((XmlElement)attribute).GetAttribute("Name");
							string value = null;
							if (((XmlElement)attribute).HasAttribute("Value"))
							{
								value = ((XmlElement)attribute).GetAttribute("Value");
							}
							string stAttribute;
							if (value == null)
							{
								// Doubled braces are string.Format escapes for literal braces.
								stAttribute = string.Format("{{attribute '{0}'}}", name);
							}
							else
							{
								stAttribute = string.Format("{{attribute '{0}' := '{1}'}}", name, value);
							}
							if (attributes == null)
							{
								attributes = new LList<string>();
							}
							attributes.Add(stAttribute);
						}
					}
				}
			}
			return attributes;
		}

		protected static IEnumerable<string> GetAttributes(XmlElement element)
		{
			LList<string> attributes = null;
			if (element != null)
			{
				foreach (XmlNode attribute in element.ChildNodes)
				{
					if (attribute is XmlElement && attribute.Name == "Attribute")
					{
						string name = ((XmlElement)attribute).GetAttribute("Name");
						string value = null;
						if (((XmlElement)attribute).HasAttribute("Value"))
						{
							value = ((XmlElement)attribute).GetAttribute("Value");
						}
						string stAttribute;
						if (value == null)
						{
							stAttribute = string.Format("{{attribute '{0}'}}", name);
						}
						else
						{
							stAttribute = string.Format("{{attribute '{0}' := '{1}'}}", name, value);
						}
						if (attributes == null)
						{
							attributes = new LList<string>();
						}
						attributes.Add(stAttribute);
					}
				}
			}
			return attributes;
		}

		/// <summary>
		/// Prefixes every line with "///" and, when indent is set, a tab; for example, "a" and "b"
		/// on two lines become two comment lines. Null or empty input gives null, so callers skip
		/// appending.
		/// </summary>
		protected static string GetDocumentation(string ppxFormattedText, bool indent)
		{
			if (string.IsNullOrEmpty(ppxFormattedText))
				return null;

			LStringBuilder sb = new LStringBuilder();
			using (StringReader reader = new StringReader(ppxFormattedText))
			{
				string stLine;
				for (; (stLine = reader.ReadLine()) != null; )
				{
					if (indent) sb.Append("\t");
					sb.Append("///");
					sb.Append(stLine);
					sb.AppendLine();
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Scans the body's child elements and builds an implementation for each recognised
		/// language; when several are present, the last one processed wins. With none recognised it
		/// falls back to an empty ST implementation. Body-level addData then goes to every reader,
		/// and because iImpObj is passed by ref and then returned, a reader can replace it.
		/// </summary>
		protected static IImplementationObject ReadPPXBody(XmlElement element, IObject owningObject, IPLCopenXMLImportReporter reporter)
		{
			IImplementationObject iImpObj = null;
			foreach (XmlNode child in element.ChildNodes)
			{
				if (child is XmlElement)
				{
					string strChildName = child.Name;
					switch (strChildName)
					{
						case "FBD":
						{
							var fbdImpObj = APEnvironment.CreateNWLImplementationObject();
							ReadFBDBody((XmlElement) child, fbdImpObj, owningObject, reporter);
							iImpObj = fbdImpObj;
						}
							break;
						case "LD":
						// IL elements are routed through the same reader as LD.
						case "IL":
						{
							var ldImpObj = APEnvironment.CreateNWLImplementationObject();
							ReadLDBody((XmlElement) child, ldImpObj, owningObject, reporter);
							iImpObj = ldImpObj;
						}
							break;
						case "SFC":
						{
							var sfcImpObj = APEnvironment.CreateSFCImplementationObject();
							// Categories and attributes are added before the SFC content is read
							// into the object.
							sfcImpObj.AddCategoriesAndAttributes();
							ReadSFCBody((XmlElement) child, sfcImpObj, reporter);
							iImpObj = sfcImpObj;
						}
							break;
						case "addData":
							foreach (XmlNode child2 in child.ChildNodes)
							{
								// A CFC body lives inside addData. The page-oriented attribute
								// picks the implementation variant, and a missing or unparsable
								// value leaves it false, which gives the plain CFC variant.
								if (child2.FirstChild.Name == "CFC")
								{
									var pageOriented = false;

									var child3 = child2.FirstChild;
									if (child3.NodeType == XmlNodeType.Element && ((XmlElement) child3).HasAttribute("page-oriented"))
									{
										bool.TryParse(((XmlElement) child3).GetAttribute("page-oriented"), out pageOriented);
									}

									var cfcImpObj = pageOriented
										? APEnvironment.CreateCFCPageOrientedImplementationObject()
										: APEnvironment.CreateCFCImplementationObject();
									cfcImpObj.OwnerObject = owningObject;
									ReadCFCBody((XmlElement) child2.FirstChild, cfcImpObj, reporter);
									iImpObj = cfcImpObj;
								}
							}
							break;
						case "ST":
							ISTImplementationObject stImpObj = APEnvironment.CreateSTImplementationObject();
							// The text document shares the owning object's unique id generator, so
							// owningObject must be non-null for ST bodies.
							stImpObj.TextDocument.SetUniqueIdGenerator(owningObject.UniqueIdGenerator);
							ReadSTBody((XmlElement) child, stImpObj, reporter);
							iImpObj = stImpObj;
							break;
						case "documentation":
							// Body-level documentation is not imported, only warned about.
							reporter.ReportWarning(Resources.ImportWarning_Body_DocumentationIgnored);
							break;
					}
				}
			}

			if (iImpObj == null)
			{
				iImpObj = APEnvironment.CreateSTImplementationObject();
			}

			IData[] addData = GetAddData(element["addData"], reporter);
			if (addData != null && addData.Length > 0)
			{
				foreach (IPLCopenXMLAddDataReader reader in APEnvironment.PLCopenXMLAddDataReaders)
				{
					reader.ReadAddDataBody(addData, ref iImpObj, reporter);
				}
			}

			return iImpObj;
		}

		protected static void ReadSTBody(XmlElement element, ISTImplementationObject implObj, IPLCopenXMLImportReporter reporter)
		{
			// The ST text is the first child element's text, with line breaks restored from "<br
			// />".
			string stBody = ReadPPXFormattedText(element);
			implObj.TextDocument.Text = stBody;
		}

		protected static void ReadFBDBody(XmlElement element, INWLImplementationObject implObj, IObject owningObject, IPLCopenXMLImportReporter reporter)
		{
			// Builds an FBD from the element and the owning object, and its Build call fills
			// implObj.
			var fbd = new FBD(element, owningObject, reporter);
			fbd.Build(implObj, reporter);
		}

		protected static void ReadLDBody(XmlElement element, INWLImplementationObject implObj, IObject owningObject, IPLCopenXMLImportReporter reporter)
		{
			// Builds an LD from the element and the owning object, and its Build call fills
			// implObj.
			var ld = new LD(element, owningObject, reporter);
			ld.Build(implObj, reporter);
		}

		protected static void ReadCFCBody(XmlElement element, ICFCImplementationObject implObj, IPLCopenXMLImportReporter reporter)
		{
			// Builds a CFC from the element, and its Build call fills the given CFC
			// implementation.
			var cfc = new CFC(element, reporter);
			cfc.Build(implObj, reporter);
		}

		protected static void ReadSFCBody(XmlElement element, ISFCImplementationObject implObj, IPLCopenXMLImportReporter reporter)
		{
			// Builds an SFC from the element, and its Build call fills the given SFC
			// implementation.
			var sfc = new SFC(element, reporter);
			sfc.Build(implObj, reporter);
		}

		/// <summary>
		/// Lazily yields every child element of every addData data entry whose name attribute ends
		/// with the given suffix, in document order, so "/objectid" matches any name with that
		/// ending. Nothing is yielded when addData is missing.
		/// </summary>
		protected internal static IEnumerable<XmlElement> GetPPXDataElements(XmlElement element, string name)
		{
			var addData = element["addData"];
			if (addData != null)
			{
				foreach (XmlNode data in addData.ChildNodes)
				{
					if (data is XmlElement && data.Name == "data" && ((XmlElement)data).GetAttribute("name").EndsWith(name))
					{
						foreach (XmlNode child in data.ChildNodes)
						{
							if (child is XmlElement)
							{
								yield return (XmlElement)child;
							}
						}
					}
				}
			}
		}

		public virtual int CompareTo(IPLCopenXMLImportObject other)
		{
			// Orders by Name using ordinal, case-insensitive comparison; other must be non-null.
			return string.Compare(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// GetNewObjectGuid.
		/// </summary>
		/// <param name="projectHandle">projectHandle.</param>
		/// <returns></returns>
		protected System.Guid GetNewObjectGuid(Int32 projectHandle)
		{
			System.Guid objectGuid;
			// Reuses the XML object id only when it parses as a Guid and no object with that Guid
			// exists yet. For example, importing the same file twice into one project gives the
			// second copy a fresh random Guid.
			if(_objectId != null && System.Guid.TryParse(_objectId, out objectGuid) && !APEnvironment.ObjectMgr.ExistsObject(projectHandle, objectGuid))
			{
				return objectGuid;
			}
			return System.Guid.NewGuid();
		}

		#endregion

		#region Properties

		internal string ObjectId
		{
			get { return _objectId; }
		}

		/// <summary>
		/// A null factory drives the fallbacks in TypeDisplayName, Icon and AcceptsParentObject.
		/// </summary>
		protected abstract IObjectFactory ObjectFactory { get; }

		#endregion

		#region Fields

		private IPLCopenXMLImportObject _parent;
		private XmlElement _rootElement;
		/// <summary>
		/// Protected so that subclasses can read or change the id before GetNewObjectGuid uses it.
		/// </summary>
		protected string _objectId;

		#endregion

	}
}
