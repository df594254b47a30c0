/*
 * Collects the image pools, text lists and visualizations that the visualization manager must
 * instantiate for its owning application, and writes them out as declarations, type lists and
 * init/exit code. GetAllImagePoolsAndTextLists scans the manager's own project and then the
 * referenced library projects; InstantiateImagePoolsAndTextlists filters that list, fills an
 * InstantiationHelperTable and emits its entries. The CompilerVersions flags choose between older
 * and newer behaviours at several steps, so output depends on the active compiler version. The
 * application and device GUIDs come from the manager's parent and grandparent meta objects.
 * Library lookups go through the top-level library manager and the one under the application.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;

using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;
using PELTELOR.ElreVia.VisualObject.Integration;

using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.LibManObject;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.AlarmConfigurationObjects;

namespace PELTELOR.ElreVia.VisualObject
{
	[TypeGuid("{4D3FDB8F-AB50-4c35-9D3A-D4BB9BB9A628}")]
	[StorageVersion("3.3.0.0")]
	public partial class VisualManagerObject : GenericObject2, IVisualManagerObject10
		, IVisualManagerObject9, IVisualManagerObject8
		, IVisualManagerObject7, IVisualManagerObject6
		, IVisualManagerObject5, IVisualManagerObject4
		, IVisualManagerObject3, IVisualManagerObject2
		, IVisualManagerObject, IStructuredLanguageModelProvider
	{
		/// <summary>
		/// Setter only: stores the flag both in the view settings and in the backing field, so each
		/// reader sees the same value.
		/// </summary>
		public bool IsVisualizationUsedInInternalMode
		{
			set { _ViewSettings.InternalVisualization = value; _bIsVisualizationUsedInInternalMode = value; }
		}

		/// <summary>
		/// Uses an `as` cast, so it is null whenever ViewSettings is not a
		/// VisualManagerViewSettings.
		/// </summary>
		internal VisualManagerViewSettings _ViewSettings
		{
			get { return ViewSettings as VisualManagerViewSettings; }
		}

		/// <summary>
		/// The manager's parent is the application; with no parent the result is Guid.Empty.
		/// </summary>
		public Guid ApplicationGuid
		{
			get
			{
				if (_metaObject.ParentMetaObject != null)
					return _metaObject.ParentMetaObject.ObjectGuid;
				else
					return Guid.Empty;
			}
		}

		/// <summary>
		/// Reads the GUID of the parent's parent, i.e. one level above the application.
		/// </summary>
		private Guid DeviceGuid
		{
			get
			{
				Guid gd;
				gd = _metaObject.ParentMetaObject.ParentObjectGuid;
				return gd;
			}
		}

		/// <summary>
		/// Appends to the caller's list without clearing it; the asserts require that none of these
		/// visualizations is already reached directly or through an instance.
		/// </summary>
		private void CompatibilityInstantiation(List<VisuRegistrationObject> lVisusToRegister)
		{
			Guid gdApp = this.ApplicationGuid;
			VisualizationCollector vc = new VisualizationCollector(_metaObject.ProjectHandle, gdApp, true);
			foreach(VisualizationReference refVisu in vc.UninstantiatedPoolOrLibVisualizations)
			{
				Debug.Assert(!refVisu.DirectlyReferenced);
				Debug.Assert(!refVisu.ReferencedByInstance);
				lVisusToRegister.Add(new VisuRegistrationObject(refVisu, gdApp));
			}
		}

		/// <summary>
		/// Visualizations are appended before dialogs, so registration order follows that split.
		/// </summary>
		private void IntegratedVisuInstantiation(List<VisuRegistrationObject> lVisusToRegister)
		{
			Debug.Assert(lVisusToRegister != null);
			Guid gdApp = this.ApplicationGuid;
			VisualizationCollector vc = new VisualizationCollector(_metaObject.ProjectHandle, ApplicationGuid, true);
			foreach (IVisualObjectId d in vc.VisualizationsToInstantiate)
			{
				lVisusToRegister.Add(new VisuRegistrationObject(d, gdApp));
			}
			foreach (IVisualObjectId d in vc.DialogsToInstantiate)
			{
				lVisusToRegister.Add(new VisuRegistrationObject(d, gdApp));
			}
		}

		/// <summary>
		/// Returns the first direct child of the application whose type implements ILibManObject,
		/// or null when no child matches.
		/// </summary>
		private ILibManObject GetAppLibManIf(int nProjectHandle, Guid gdApp)
		{
			foreach (Guid gd in APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdApp).SubObjectGuids)
			{
				IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gd);
				if (typeof(ILibManObject).IsAssignableFrom(mos.ObjectType))
					return APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, gd).Object as ILibManObject;
			}
			return null;
		}

		/// <summary>
		/// Only top-level objects (no parent) qualify, so a library manager below an application is
		/// never returned here.
		/// </summary>
		private ILibManObject GetPoolLibManIf(int nProjectHandle)
		{
			foreach (Guid gd in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
			{
				IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gd);
				if (mos.ParentObjectGuid == Guid.Empty && typeof(ILibManObject).IsAssignableFrom(mos.ObjectType))
					return APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, gd).Object as ILibManObject;
			}
			return null;
		}

		/// <summary>
		/// Keeps only managed items that actually carry a ManagedLibrary; other items are dropped.
		/// </summary>
		private ICollection<IManagedLibManItem> GetAllManagedLibraries(ILibManObject lmo)
		{
			List<IManagedLibManItem> libManItems = new List<IManagedLibManItem>();
			foreach (ILibManItem lmi in lmo.GetAllLibraries(true))
			{
				IManagedLibManItem mlmi = lmi as IManagedLibManItem;
				if (mlmi != null && mlmi.ManagedLibrary != null)
					libManItems.Add(mlmi);
			}
			return libManItems;
		}

		/// <summary>
		/// The dictionary acts as a set: keys are lower-cased display names and values stay null,
		/// so a library referenced by both the pool and the application appears once.
		/// </summary>
		private Dictionary<string, object> GetReferencedLibraries(int nProjectHandle, Guid gdApp)
		{
			Dictionary<string, object> referencedLibraryProjects = new Dictionary<string, object>();

			ILibManObject lmoPool = GetPoolLibManIf(nProjectHandle);
			ILibManObject lmoApp = GetAppLibManIf(nProjectHandle, gdApp);
			if (lmoPool != null)
				foreach (IManagedLibManItem lmi in GetAllManagedLibraries(lmoPool))
					referencedLibraryProjects[lmi.ManagedLibrary.DisplayName.ToLowerInvariant()] = null;
			if (lmoApp != null)
				foreach (IManagedLibManItem lmi in GetAllManagedLibraries(lmoApp))
					referencedLibraryProjects[lmi.ManagedLibrary.DisplayName.ToLowerInvariant()] = null;

			return referencedLibraryProjects;
		}

		/// <summary>
		/// Looks up the device in the primary project, not in the manager's own project handle.
		/// </summary>
		internal IMetaObjectStub GetOwningDevice()
		{
			return Utilities.GetParentDeviceObjectStub(APEnvironment.Engine.Projects.PrimaryProject.Handle, this._metaObject.ObjectGuid);
		}


		/// <summary>
		/// A text list counts when it has no text list property or when that property allows
		/// download for the visualization.
		/// </summary>
		private bool IsInstantiatableTextList(IMetaObjectStub mos)
		{
			if (typeof(ITextListObject).IsAssignableFrom(mos.ObjectType))
			{
				ITextListObjectProperty tlop = mos.GetProperty(Guids.TextListObjectProperty) as ITextListObjectProperty;
				return tlop == null || tlop.DownloadForVisu;
			}
			return false;
		}

		/// <summary>
		/// First pass covers the manager's project: top-level objects and direct children of this
		/// application, plus downloadable text lists under an alarm configuration that belongs to
		/// this application. Second pass appends matching objects from library projects, with no
		/// parent filter.
		/// </summary>
		internal IEnumerable<IMetaObjectStub> GetAllImagePoolsAndTextLists()
		{
			List<IMetaObjectStub> res = new List<IMetaObjectStub>();

			Guid[] gds = APEnvironment.ObjectMgr.GetAllObjects(_metaObject.ProjectHandle);
			Guid gdLocalApp = this.ApplicationGuid;
			foreach (Guid gd in gds)
			{
				IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, gd);

				if (mos.ParentObjectGuid == Guid.Empty || mos.ParentObjectGuid == gdLocalApp)
				{
					if (typeof(IImagePoolObject).IsAssignableFrom(mos.ObjectType) || this.IsInstantiatableTextList(mos) || typeof(ITextListObjectContainer).IsAssignableFrom(mos.ObjectType))
						res.Add(mos);
				}
				else if (this.IsInstantiatableTextList(mos))
				{
					IMetaObjectStub mosParent = APEnvironment.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, mos.ParentObjectGuid);
					if (typeof(IAlarmConfigurationObject).IsAssignableFrom(mosParent.ObjectType) && mosParent.ParentObjectGuid == gdLocalApp)
						res.Add(mos);
				}
			}

			IProject[] projects = null;
			Dictionary<string, object> dictRefLibs = null;
			// Newer compilers take the library project list from the helper; older ones scan every
			// loaded project and keep those whose Id matches a referenced library name.
			if (CompilerVersions.GE_V33_2_0)
			{
				ReferencedLibrariesHelper refLib = new ReferencedLibrariesHelper();
				refLib.Initialize(this._metaObject.ProjectHandle, this.ApplicationGuid);
				projects = refLib.AllLibraryProjects;
			}
			else
			{
				dictRefLibs = GetReferencedLibraries(_metaObject.ProjectHandle, this.ApplicationGuid);
				projects = APEnvironment.Engine.Projects.Projects;
			}
			foreach (IProject project in projects)
			{
				// Defaults to true so that, when the helper supplied the projects and no name set
				// exists, every project is taken.
				bool bIsReferencedProject = true;
				if (dictRefLibs != null)
					bIsReferencedProject = dictRefLibs.ContainsKey(project.Id.ToLowerInvariant());
				if (bIsReferencedProject)
				{
					Guid[] gdsObjectGuids = APEnvironment.ObjectMgr.GetAllObjects(project.Handle);
					List<IMetaObjectStub> lObjList = new List<IMetaObjectStub>();
					foreach (Guid gdObjectGuid in gdsObjectGuids)
					{
						IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(project.Handle, gdObjectGuid);
						if (typeof(IImagePoolObject).IsAssignableFrom(mos.ObjectType) || this.IsInstantiatableTextList(mos) || typeof(ITextListObjectContainer).IsAssignableFrom(mos.ObjectType))
							lObjList.Add(mos);
					}
					// Sorting by the GUID text makes each project's order independent of the order
					// GetAllObjects returns.
					if (CompilerVersions.GE_V34)
						lObjList.Sort(
							delegate(IMetaObjectStub mos1, IMetaObjectStub mos2) 
							{ 
								return string.Compare(mos1.ObjectGuid.ToString(), mos2.ObjectGuid.ToString());
							});
					res.AddRange(lObjList);
				}
			}
			return res;
		}

		/// <summary>
		/// Pools are declared through declDest when given, otherwise listed in alTypes; text lists
		/// are emitted only before compile. The lookup is read once; the loop below sorts each stub
		/// into the table.
		/// </summary>
		private void InstantiateImagePoolsAndTextlists(DeclarationHelper declDest, List<string> alTypes, List<string> initCodes, List<string> exitCodes
			, bool bBeforCompile, VisualConstraintCheckerCache cache, IAvailableTargetConstraintsProvider2 provider, INamespacesMappingTable optNamespacesTable)
		{

			InstantiationHelperTable htTable = new InstantiationHelperTable();
			// The single-slot array holds the provider only when a constraint cache is also
			// present; otherwise it stays null.
			IAvailableTargetProvider[] ratps = new IAvailableTargetProvider[1];
			if (cache != null && provider != null)
				ratps[0] = provider;
			bool bInternal;
			if(CompilerVersions.GE_V341)
				bInternal =  VisualModeUtilities.IsVisualizationUsedInInternalMode(_metaObject);
			else
				bInternal = _ViewSettings.InternalVisualization;
			Guid gdLocalApp = this.ApplicationGuid;
			Guid gdLocalDev = this.DeviceGuid;
			// For a manager outside the primary project, entries are registered with an empty
			// application GUID.
			if(CompilerVersions.GE_V35_1 && APEnvironment.Engine.Projects.PrimaryProject != null && _metaObject.ProjectHandle != APEnvironment.Engine.Projects.PrimaryProject.Handle)
				gdLocalApp = Guid.Empty;
			foreach (IMetaObjectStub mos in this.GetAllImagePoolsAndTextLists())
			{
				// The three type checks are independent ifs, so one object matching several
				// interfaces lands in each matching branch.
				if (typeof(IImagePoolObject).IsAssignableFrom(mos.ObjectType))
				{
					if (!IsRelevantImagePool(mos))
						continue;
					if (cache != null && provider != null)
					{
						IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
						cache.Check(mo, ratps, _metaObject.ProjectHandle, ApplicationGuid, _metaObject.ObjectGuid);
					}
					// In internal mode pools are checked against constraints but not instantiated;
					// text lists below are added regardless.
					if (!bInternal)
					{
						htTable.Add(gdLocalApp, gdLocalDev, new DirectObjectInstantiationInfo(mos), _ViewSettings);
						if(optNamespacesTable != null)
						{
							IMetaObject metaObj = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
							// Only a pool with at least one entry maps its project into the
							// namespace table.
							if(metaObj != null && ((IImagePoolObject)metaObj.Object).Count > 0)
								optNamespacesTable.AddProject(_metaObject.ProjectHandle, ApplicationGuid, mos.ProjectHandle);
						}
					}
				}
				if (typeof(ITextListObject).IsAssignableFrom(mos.ObjectType))
				{
					htTable.Add(gdLocalApp, gdLocalDev, new DirectObjectInstantiationInfo(mos), _ViewSettings);
					if(CompilerVersions.GE_V35_10 && optNamespacesTable != null)
					{
						IMetaObject metaObj = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
						if(metaObj != null && ((ITextListObject)metaObj.Object).Count > 0)
							optNamespacesTable.AddProject(_metaObject.ProjectHandle, ApplicationGuid, mos.ProjectHandle);
					}
				}
				if (typeof(ITextListObjectContainer).IsAssignableFrom(mos.ObjectType))
				{
					IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
					if (mo != null)
					{
						ITextListObjectContainer tlContainer = mo.Object as ITextListObjectContainer;
						if (tlContainer != null)
							foreach (ITextListObjectImplementation tlo in tlContainer.TextListObjectImplementations)
							{
								// Each implementation inside a container becomes its own entry,
								// keyed by its text list name.
								htTable.Add(gdLocalApp, gdLocalDev, new TextListObjectContainerInstantiationInfo(mos, tlo.TextListName), _ViewSettings);
								if(CompilerVersions.GE_V35_10 && optNamespacesTable != null)
									optNamespacesTable.AddProject(_metaObject.ProjectHandle, ApplicationGuid, mos.ProjectHandle);
							}
					}
				}		
			}

			foreach (InstantiationObject ro in htTable.ImagePoolsToInstantiate)
			{
				if (declDest != null)
				{
					string strType = ro.TypeForDeclaration;
					if(CompilerVersions.GE_V35_9)
					{
						IMetaObjectStub mos = ro.MetaObjectStub;
						// A pool at the top level of the manager's own project gets the "__POOL."
						// prefix on its type. For decorated name X the variable is g__X.
						if(mos.ProjectHandle == _metaObject.ProjectHandle && Guid.Empty == mos.ParentObjectGuid)
							strType = "__POOL." + strType;
					}
					declDest.AddVariable(Operator.POINTEROPERATOR, strType, string.Format("g__{0}", ro.DecoratedName));
				}
				else
					if (alTypes != null)
					alTypes.Add(ro.TypeForDeclaration);
			}

			// All three lists must be supplied; type, init and exit code are appended together, so
			// index i in each list refers to the same text list.
			if (bBeforCompile && alTypes != null && initCodes != null && exitCodes != null)
				foreach (InstantiationObject ro in htTable.TextListsToInstantiate)
				{
					alTypes.Add(ro.TypeForDeclaration);
					initCodes.Add(ro.InitCode);
					exitCodes.Add(ro.ExitCode);
				}
		}

		/// <summary>
		/// Returns false for pools excluded from the local build and, in the listed version ranges,
		/// for the style pool coming from another project; every other pool is relevant.
		/// </summary>
		private bool IsRelevantImagePool(IMetaObjectStub mos)
		{
			if(CompilerVersions.GE_V35_7)
			{
				// -- Skip the ImagePool if "ExcludeFromBuild" is set
				IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
				IBuildProperty3 buildProps = mo.GetProperty(APEnvironment.BuildPropertyTypeGuid) as IBuildProperty3;
				if (buildProps != null)
				{
					if (buildProps.ExcludeFromBuildLocal)
						return false;
				}
			}
			// The condition holds for versions from 3.5.1 on and for versions from 3.4.5 up to but
			// excluding 3.5.
			if ((!CompilerVersions.LT_V35_1 || (CompilerVersions.GE_V34_5 && !CompilerVersions.GE_V35)) && mos.ProjectHandle != _metaObject.ProjectHandle)
			{
				// the style always needs to be in the primary project
				if (mos.Name == "__VisualizationStyle")
					return false;
				else
					return true;				
			}
			return true;
		}

		/// <summary>
		/// Writes one pou element whose interface declares an empty PROGRAM named stName; for
		/// stName "P" the interface contains "PROGRAM P".
		/// </summary>
		private void WriteCallCountVisuelementsPOU(XmlWriter writer, string stName, Guid gdPou, ILibraryIdentifiers idents)
		{
			Debug.Assert(writer != null && gdPou != Guid.Empty && stName != null);
			writer.WriteStartElement("pou");
			writer.WriteAttributeString("id", gdPou.ToString());
			writer.WriteAttributeString("name", stName); // Name in Projektbaum
			// The fixed online change slot is written only when online change does not use full
			// init.
			if (!_features.OnlineChangeWithFullInit)
			{
				writer.WriteAttributeString("online_change_slot", "60000");
			}
			string if_prog = string.Format("\r\n{{implicit on}}\r\nPROGRAM {0}\r\nVAR\r\nEND_VAR\r\n", stName);
			writer.WriteElementString("interface", if_prog);

			string strBody = string.Empty;
			if (!_features.OnlineChangeWithFullInit)
			{
				// Argument {1} is the guarding variable and {0} the function called, so the call
				// compiles only where that versioned identifier exists; otherwise the body stays
				// empty.
				strBody = string.Format("\r\n{{IF defined(variable:{1})}}\r\n\t{0}();\r\n{{END_IF}}\r\n", idents.Visu_FctDeriveMaximalElementCountInAllVisus,
					idents.VersionIdentifiers.VisuElemBase_3_1_2_0);
			}
			writer.WriteElementString("body", strBody);
			writer.WriteEndElement(); // POU						
		}
	}
}
