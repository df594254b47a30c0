/*
 * Collects the visualizations an application uses. It starts from root visualizations (the
 * application's visual sub-objects, or the start visualizations it is given) and follows
 * references made by element input actions, internal input actions, frames and hotkeys,
 * transitively. Each hit becomes a VisualizationReference stored in _lReferencs, or in _lDialogs
 * when dialogs are collected separately. Its direct, frame-only and instance flags decide which
 * query property returns it. Collection runs inside the constructors and Initialize overloads; the
 * properties only read the dictionaries afterwards, and nothing here clears them, so a second
 * Initialize adds to earlier results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject
{
	[TypeGuid("{09191FF4-5789-4796-B0CC-722E42482299}")]
	public sealed class VisualizationCollector : IVisualizationCollector, IVisualizationReferenceSearcher2, IVisualizationReferenceSearcher
	{
		/// <summary>
		/// Leaves _mosApp null and both dictionaries empty, so a public Initialize overload must
		/// run before the query properties return anything.
		/// </summary>
		public VisualizationCollector()
		{
		}

		/// <summary>
		/// Passes false for include-references and separate dialogs; with bFillReferences false
		/// only the fields are set and nothing is collected.
		/// </summary>
		public VisualizationCollector(int nProjectHandle, Guid gdApplication, bool bFillReferences)
		{
			Initialize(nProjectHandle,gdApplication,false,false, bFillReferences);
		}

		/// <summary>
		/// Unlike the private Initialize, this skips argument checks and keeps _bIncludeReferences
		/// and _bCollectDialogsSeparately at false. If the start stub lookup yields null,
		/// FillReferences falls back to all root visualizations.
		/// </summary>
		public VisualizationCollector(int nProjectHandle, Guid gdApplication, int nProjectHandleStartVisu, Guid gdStartVisu)
		{
			_mosApp = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdApplication);
			_nProjectHandle = nProjectHandle;
			_gdApplication = gdApplication;
			FillReferences(APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandleStartVisu,gdStartVisu));
		}

        /// <summary>
        /// Collects all visualized used in the application. If topLevelVisus not null, only visualization referenced from the top level visualizas are collected. Otherwise all root visualizations are used.
        /// </summary>
		public VisualizationCollector(int nProjectHandle, Guid gdApplication, IEnumerable<IMetaObjectStub> topLevelVisus)
		{
			// The given stubs are used as the roots exactly as passed, with no filtering against
			// the application's own sub-objects.
			_mosApp = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdApplication);
			_nProjectHandle = nProjectHandle;
			_gdApplication = gdApplication;
            FillReferences(topLevelVisus);
        }

		/// <summary>
		/// Same steps as the start-visualization constructor. GetReferencedVisualizations sets its
		/// flag fields before calling this, because FillReferences reads them.
		/// </summary>
		public void Initialize(int nProjectHandle, Guid gdApplication, int nProjectHandleStartVisu, Guid gdStartVisu)
		{
			_mosApp = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdApplication);
			_nProjectHandle = nProjectHandle;
			_gdApplication = gdApplication;
			FillReferences(APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandleStartVisu, gdStartVisu));
		}

		public void Initialize(int nProjectHandle, Guid gdApplication, bool bIncludeReferences, bool bCollectDialogsSeparately)
		{
			Initialize(nProjectHandle,gdApplication,bIncludeReferences,bCollectDialogsSeparately, true);
		}

		/// <summary>
		/// The two option flags are stored before validation, so they change even when an
		/// ArgumentException is thrown. The exception message is only the parameter name.
		/// </summary>
		void Initialize(int nProjectHandle, Guid gdApplication, bool bIncludeReferences, bool bCollectDialogsSeparately, bool bFillReferences)
		{
			_bIncludeReferences = bIncludeReferences;
			_bCollectDialogsSeparately = bCollectDialogsSeparately;
			if(nProjectHandle < 0)
			{
				throw new ArgumentException("nProjectHandle");
			}
			_nProjectHandle = nProjectHandle;
			if(gdApplication == Guid.Empty)
			{
				throw new ArgumentException("gdApplication");
			}
			_gdApplication = gdApplication;
			IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdApplication);
			_mosApp = mos;
			if (bFillReferences)
			{
				// The cast picks the single-stub overload, which turns null into the list of all
				// root visualizations.
				FillReferences((IMetaObjectStub)null);
			}
		}

	    /// <summary>
	    /// True if at least one visualization (explicitly attached to an item or not) references
	    /// the standard visualizations "VisuDialogs, *".
	    /// </summary>
		public bool AnyVisualizationReferencesStandardInputDialogs
		{
			// Set by AddReferencedVisuIf as soon as any visited input action reports
			// ActionTypeIsDefault; never reset back to false.
			get { return _anyVisuReferencesStandardDialogs; }
		}

		public VisualizationReference[] AllVisualizations
		{
			get
			{
				// Copies the keys into a new array, so callers get a snapshot in dictionary
				// enumeration order that later collection won't change.
				VisualizationReference[] Gefunden = new VisualizationReference[_lReferencs.Keys.Count];
				_lReferencs.Keys.CopyTo(Gefunden,0);
				return Gefunden;
			}
		}

		/// <summary>
		/// Complement of AllFrameReferencedVisualizations over _lReferencs; _lDialogs is never
		/// included here.
		/// </summary>
		public ICollection<VisualizationReference> AllVisualizationsExceptFrameReferenced
		{
			get
			{
				List<VisualizationReference> lstVisus = new List<VisualizationReference>();
				foreach (VisualizationReference reference in _lReferencs.Keys)
				{
					if (!reference.ReferencedByFrameOnly)
					{
						lstVisus.Add(reference);
					}
				}
				return lstVisus;
			}
		}

		public ICollection<IVisualObjectId> AllFrameReferencedVisualizations
		{
			get
			{
				List<IVisualObjectId> lstVisus = new List<IVisualObjectId>();
				foreach (VisualizationReference reference in _lReferencs.Keys)
				{
					if (reference.ReferencedByFrameOnly)
					{
						lstVisus.Add(reference);
					}
				}
				return lstVisus;
			}
		}

		/// <summary>
		/// Returns every key of _lReferencs regardless of flags; separately collected dialogs are
		/// not part of it.
		/// </summary>
		public IVisualObjectId[] AllReferencedVisualizations
		{
			get
			{
				List<IVisualObjectId> lstVisus = new List<IVisualObjectId>();
				foreach (VisualizationReference reference in _lReferencs.Keys)
				{
					lstVisus.Add(reference);
				}
				return lstVisus.ToArray();
			}
		}

		public IVisualObjectId[] VisualizationsToInstantiate
		{
			get
			{
				List<IVisualObjectId> allRefedVisus = new List<IVisualObjectId>();
				foreach (VisualizationReference reference in _lReferencs.Keys)
				{
					// A reference is instantiated if it was added directly, or if it is neither
					// instance-referenced nor frame-only. Example: B is first reached through a
					// frame, so it is stored as frame-only and excluded. If B is later named by an
					// input action, AddOrUpdateReferencedVisualization clears that flag (under
					// GE_V34), so B is included unless SetReferencedFlagInVisuReferences marked
					// it.
					if(reference.DirectlyReferenced || (!reference.ReferencedByInstance && !reference.ReferencedByFrameOnly))
					{
						allRefedVisus.Add(reference);
					}
				}
				return allRefedVisus.ToArray();
			}
		}

		public IVisualObjectId[] DialogsToInstantiate
		{
			get
			{
				List<IVisualObjectId> allRefedDialogs = new List<IVisualObjectId>();
				// Same rule as VisualizationsToInstantiate, applied to _lDialogs, which is only
				// filled when _bCollectDialogsSeparately is true.
				foreach (VisualizationReference reference in _lDialogs.Keys)
				{
					if (reference.DirectlyReferenced || (!reference.ReferencedByInstance && !reference.ReferencedByFrameOnly))
					{
						allRefedDialogs.Add(reference);
					}
				}
				return allRefedDialogs.ToArray();
			}
		}

		public VisualizationReference[] UninstantiatedPoolOrLibVisualizations
		{
			get
			{
				List<VisualizationReference> allPoolVisus = new List<VisualizationReference>();
				foreach (VisualizationReference reference in _lReferencs.Keys)
				{
					// Takes entries that carry none of the three flags, which are visualizations
					// reached only through action references.
					if (!reference.DirectlyReferenced && !reference.ReferencedByInstance && !reference.ReferencedByFrameOnly)
					{
						allPoolVisus.Add(reference);
					}
				}
				if (CompilerVersions.GE_V33_2_0)
				{
					// The comparer orders by project Id plus visualization name, ignoring case,
					// instead of dictionary order.
					allPoolVisus.Sort(_comparer);
				}
				return allPoolVisus.ToArray();
			}
		}

		public VisualizationReferenceError[] Errors
		{
			get
			{
				// Errors are added by AddReferencedVisuIf for each action-referenced name
				// FindVisualization cannot resolve; unresolved frame names add none.
				return _errors.ToArray();
			}
		}

        public VisualizationReference[] GetReferencedFrameVisualizations(IVisualObjectId visualization, int iBaseProjectHandle, Guid gdApplication)
        {
            // Works apart from the collected dictionaries: it uses a fresh search helper and a
            // local dictionary, so calling it does not change any query result.
            IVisualObjectSearchAlgorithms helper = VisualizationAlgorithmFactory.CreateAlgorithm(_bIgnoreLibraries);
            Dictionary<VisualizationReference,object> referencedVisualizations = new Dictionary<VisualizationReference, object>();

            GetReferencedFrameVisualizations(visualization, iBaseProjectHandle, gdApplication, helper,
                                                             referencedVisualizations);
            VisualizationReference[] refArray = new VisualizationReference[referencedVisualizations.Count];

            // Fills the array in the local dictionary's key order; the starting visualization
            // itself is only in the result if some frame leads back to it.
            int i= 0;
            foreach (VisualizationReference visu in referencedVisualizations.Keys)
            {
                refArray[i] = visu;
                i++;
            }
            return refArray;
        }

        /// <summary>
        /// Recursive frame walk. For each top-level element with frame information, each contained
        /// name is resolved first against iBaseProjectHandle and, failing that, against the project
        /// of the visualization being read. The ContainsKey check both removes duplicates and ends
        /// cycles: if A frames B and B frames A, starting at A adds B and then A, and the walk
        /// stops when B is found again.
        /// </summary>
        void GetReferencedFrameVisualizations(IVisualObjectId visualization, int iBaseProjectHandle, Guid gdApplication, IVisualObjectSearchAlgorithms helper, Dictionary<VisualizationReference, object> referencedVisualizations)
        {
            IMetaObjectStub iMetaObjectStub = APEnvironment.ObjectMgr.GetMetaObjectStub(visualization.ProjectHandle, visualization.VisualObject);

            IMetaObject visu = APEnvironment.ObjectMgr.GetObjectToRead(visualization.ProjectHandle, visualization.VisualObject);

            // Objects that are not IVisualObject add nothing. Only the top-level VisualElemList is
            // scanned here, not a flattened list.
            if (visu.Object is IVisualObject)
            {
                foreach (IVisualElem visualElem in (visu.Object as IVisualObject).VisualElemList)
                {
                    PELTELOR.ElreVia.VisualElem.IVisualFrameInfo frame = visualElem.FrameInformation;
                    if (frame != null)
                    {
                        foreach (string stVisu in frame.ContainedVisualizations)
                        {
                            int iResultingProject;
                            Guid gdVis;
                            if (FindVisualization(stVisu, iBaseProjectHandle, out iResultingProject, out gdVis, helper))
                            {
                                // Built with the same flag pair that
                                // AddOrUpdateReferencedVisualization uses for frame references.
                                VisualizationReference visuRef = new VisualizationReference(gdVis, iResultingProject, false, true, gdApplication);

                                if (!referencedVisualizations.ContainsKey(visuRef))
                                {
                                    referencedVisualizations.Add(visuRef, null);

                                    GetReferencedFrameVisualizations(visuRef, iBaseProjectHandle, gdApplication, helper, referencedVisualizations);
                                }
                            }
                            else
                            {
                                if (FindVisualization(stVisu, visualization.ProjectHandle, out iResultingProject, out gdVis, helper))
                                {
                                    VisualizationReference visuRef = new VisualizationReference(gdVis, iResultingProject, false, true, gdApplication);

                                    if (!referencedVisualizations.ContainsKey(visuRef))
                                    {
                                        referencedVisualizations.Add(visuRef, null);

                                        GetReferencedFrameVisualizations(visuRef, iBaseProjectHandle, gdApplication, helper, referencedVisualizations);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

		#region Referenz collecting
		void FillReferences(IMetaObjectStub mosOptionalStartVisu)
		{
			// A non-null start stub becomes the only root; otherwise every visual sub-object of
			// the application is a root.
			IMetaObjectStub[] rootVisus;
			if(mosOptionalStartVisu != null)
			{
				rootVisus = new IMetaObjectStub[] {mosOptionalStartVisu};
			}
			else
			{
				rootVisus = GetRootVisualizations();
			}

		    FillReferences((IEnumerable<IMetaObjectStub>)rootVisus);
		}


        /// <summary>
        /// The phases run in a fixed order. Roots are added as direct entries first, so later
        /// passes find those entries and return the stored objects instead of replacing them.
        /// Traversal passes follow, sharing htVisited, so a visualization traversed earlier is
        /// skipped later. Instance flags are set once all entries exist, because that step only
        /// updates existing entries. Default dialogs come last because they depend on flags
        /// gathered during traversal.
        /// </summary>
        void FillReferences(IEnumerable<IMetaObjectStub> rootVisus)
        {
            // Keyed by guid plus project handle. It marks visualizations whose elements were
            // already scanned and stops recursion on cyclic references.
            Dictionary<VisuObjectId, object> htVisited = new Dictionary<VisuObjectId, object>();

            IVisualObjectSearchAlgorithms helper = VisualizationAlgorithmFactory.CreateAlgorithm(_bIgnoreLibraries);

            // direct visualizations
            foreach (IMetaObjectStub visu in rootVisus)
            {
                AddDirectVisualization(visu, htVisited);
            }
            // Read later by AddDefaultDialogReferences to decide whether user-management dialogs
            // may be added.
            _bOnlyIntegratedVisu = VisualModeUtilities.IsVisualizationUsedInInternalMode(_mosApp);

            if (CompilerVersions.GE_V33_2_0 )
            {
                // Adds and traverses every visualization ObjectUtils.GetAllVisualizations returns
                // for the application, each as a plain referenced entry. Roots among them keep the
                // direct entries made above.
                foreach (IMetaObjectStub visu in ObjectUtils.GetAllVisualizations(_mosApp.ProjectHandle, _mosApp.ObjectGuid, false, true))
                {
                    AddReferencedVisualizations(visu, htVisited, true, false, helper);
                }
            }

            // possible references from hotkey configuration
            if (CompilerVersions.GE_V33_1_0)
            {
                // Application-level hotkeys get null as the current reference, so the dialog flags
                // they trigger are only recorded globally, not on any entry.
                IHotkeysConfiguration hotkeys = GetVisuManagerHotkeyConfigurationIfFound();
                if (hotkeys != null)
                {
                    AddReferencedVisualizationsFromHotkeys(_mosApp.ProjectHandle, htVisited, hotkeys, null);
                }
            }
            // referenced visualizations
            foreach (IMetaObjectStub visu in rootVisus)
            {
                // With bAddVisu and bAddAsFrameReferenced both false, no entry is created; the
                // stored entry is only looked up, so dialog flags land on the existing root
                // reference.
                AddReferencedVisualizations(visu, htVisited, false, false, helper);
            }

            // Directly instanced visualizations
            if (_bIncludeReferences)
            {
                // The visual objects behind the application's visualization instances are added as
                // direct entries only; AddDirectVisualization does not traverse their elements.
                IMetaObjectStub[] rootVisuInstances = GetRootVisualizationInstances();
                if (rootVisuInstances != null && rootVisuInstances.Length > 0)
                {
                    IMetaObject instObj = null;
                    IMetaObjectStub visuStub = null;
                    IVisualInstanceObject visuInstObj = null;

                    for (int i = 0; i < rootVisuInstances.Length; i++)
                    {
                        instObj = APEnvironment.ObjectMgr.GetObjectToRead(rootVisuInstances[i].ProjectHandle, rootVisuInstances[i].ObjectGuid);
                        if (instObj.Object is IVisualInstanceObject)
                        {
                            visuInstObj = (IVisualInstanceObject)instObj.Object;
                            if (visuInstObj.ExistsVisualObject())
                            {
                                visuStub = visuInstObj.VisualObjectStub;
                                AddDirectVisualization(visuStub, htVisited);
                            }
                        }
                    }
                }
            }

		    // Visualizations are determined via instance references --> That transitively implies InternalMode
		    IMetaObjectStub[] rootInstances = this.GetRootInstances();
			// Marks action-reached entries that an instance points at, which removes them from
			// VisualizationsToInstantiate and UninstantiatedPoolOrLibVisualizations.
			foreach (IMetaObjectStub mosInst in rootInstances)
			{
				SetReferencedFlagInVisuReferences(mosInst);
			}

			AddDefaultDialogReferences(helper);
		}

		void AddDefaultDialogReferences(IVisualObjectSearchAlgorithms helper)
		{
			// Only runs under GE_V35_4, and only if traversal found a default input action, a
			// user-management action, or an element type with the RefStandardInputDialogs
			// attribute.
			if (CompilerVersions.GE_V35_4)
			{
				if (!_anyVisuReferencesUserMgmtDialogs && !_anyVisuReferencesStandardDialogs && !_elemWithAttributeRefStandardInputDialogs)
				{
					return;
				}
				int iResultingProject;
				Guid gdVis;
				// Dialog names come from the application's visual manager; without one, no default
				// dialogs are added even when the flags are set.
				IMetaObjectStub mosVisuMgr = GetVisualManagerIfAvailable(_mosApp);
				if (mosVisuMgr != null)
				{
					IVisualManagerObject visuMgr = (IVisualManagerObject)APEnvironment.ObjectMgr.GetObjectToRead(mosVisuMgr.ProjectHandle, mosVisuMgr.ObjectGuid).Object;
					IVisualManagerViewSettings8 viewSettings = visuMgr.ViewSettings as IVisualManagerViewSettings8;
					if (_anyVisuReferencesStandardDialogs || _elemWithAttributeRefStandardInputDialogs)
					{
						// An empty or null setting falls back to the built-in name, so an unset
						// KeypadDialog becomes "VisuDialogs.Keypad".
						string inputWithLimitsDialog = String.IsNullOrEmpty(viewSettings.InputWithLimitsDialog) ? "VisuDialogs.TextinputWithLimits" : viewSettings.InputWithLimitsDialog;
						string keypadDialog = String.IsNullOrEmpty(viewSettings.KeypadDialog) ? "VisuDialogs.Keypad" : viewSettings.KeypadDialog;
						string numpadDialog = String.IsNullOrEmpty(viewSettings.NumpadDialog) ? "VisuDialogs.Numpad" : viewSettings.NumpadDialog;
						// The boolean result is ignored; success is judged by gdVis being
						// non-empty, and each name is resolved relative to the visual manager's
						// project.
						FindVisualization(inputWithLimitsDialog, mosVisuMgr.ProjectHandle, out iResultingProject, out gdVis, helper);
						if (gdVis != Guid.Empty)
						{
							AddDirectVisualizationForDialogs(gdVis, iResultingProject);
						}
						FindVisualization(keypadDialog, mosVisuMgr.ProjectHandle, out iResultingProject, out gdVis, helper);
						if (gdVis != Guid.Empty)
						{
							AddDirectVisualizationForDialogs(gdVis, iResultingProject);
						}
						FindVisualization(numpadDialog, mosVisuMgr.ProjectHandle, out iResultingProject, out gdVis, helper);
						if (gdVis != Guid.Empty)
						{
							AddDirectVisualizationForDialogs(gdVis, iResultingProject);
						}
					}

					if (_anyVisuReferencesUserMgmtDialogs)
					{
						IVisualManagerViewSettings11 viewSettings11 = visuMgr.ViewSettings as IVisualManagerViewSettings11;
						// User-management dialogs also need GE_V35_7 and view settings that
						// implement IVisualManagerViewSettings11; otherwise they are skipped even
						// when the flag is set.
						if (CompilerVersions.GE_V35_7 && viewSettings11 != null)
						{
							string loginDialog = string.IsNullOrEmpty(viewSettings11.LoginDialog) ? "VisuUserManagement.VUM_Login" : viewSettings11.LoginDialog;
							string changePasswordDialog = string.IsNullOrEmpty(viewSettings11.ChangePasswordDialog) ? "VisuUserManagement.VUM_ChangePassword" : viewSettings11.ChangePasswordDialog;
							string changeConfigDialog = string.IsNullOrEmpty(viewSettings11.ChangeConfigDialog) ? "VisuUserManagement.VUM_UserManagement" : viewSettings11.ChangeConfigDialog;
							//don't use the user management dialogs if the obsolete "internal mode" setting is used - which is the case in visualization optimization mode. Because the dialogs formally contain two sizes.
							//Furthermoe internal mode seems to be incompatible with user management dialogs anyway.
							if (!_bOnlyIntegratedVisu)
							{
								FindVisualization(loginDialog, mosVisuMgr.ProjectHandle, out iResultingProject, out gdVis, helper);
								if (gdVis != Guid.Empty)
								{
									AddDirectVisualizationForDialogs(gdVis, iResultingProject);
								}
								FindVisualization(changePasswordDialog, mosVisuMgr.ProjectHandle, out iResultingProject, out gdVis, helper);
								if (gdVis != Guid.Empty)
								{
									AddDirectVisualizationForDialogs(gdVis, iResultingProject);
								}
								FindVisualization(changeConfigDialog, mosVisuMgr.ProjectHandle, out iResultingProject, out gdVis, helper);
								if (gdVis != Guid.Empty)
								{
									AddDirectVisualizationForDialogs(gdVis, iResultingProject);
								}
							}
						}
					}
				}
			}
		}
        /// <summary>
        /// Checks only the direct sub-objects of mosApp and returns the first one whose type
        /// implements IVisualManagerObject, or null.
        /// </summary>
        IMetaObjectStub GetVisualManagerIfAvailable(IMetaObjectStub mosApp)
        {
            foreach (Guid temp in mosApp.SubObjectGuids)
            {
                IMetaObjectStub mosSub = APEnvironment.ObjectMgr.GetMetaObjectStub(mosApp.ProjectHandle, temp);
                if (typeof(IVisualManagerObject).IsAssignableFrom(mosSub.ObjectType))
                {
                    return mosSub;
                }
            }
            return null;
        }

		/// <summary>
		/// For the visualization this instance identifies, it marks matching entries in _lReferencs
		/// that are neither direct nor already instance-referenced. A match needs the same object
		/// guid and the same library. For an entry in the primary project, an empty library display
		/// name is enough. Otherwise the entry project's library display name must equal the
		/// instance's, as found by the helper.
		/// </summary>
		void SetReferencedFlagInVisuReferences(IMetaObjectStub mosInst)
		{
			IVisualInstanceObject instObj = (IVisualInstanceObject)APEnvironment.ObjectMgr.GetObjectToRead(mosInst.ProjectHandle, mosInst.ObjectGuid).Object;
			IVisualObjectIdentification visuId = instObj.VisualizationIdentification;
			IVisualObjectSearchAlgorithms helper = VisualizationAlgorithmFactory.CreateAlgorithm(_bIgnoreLibraries);
			foreach (VisualizationReference visuRef in _lReferencs.Keys)
			{
				if (!visuRef.DirectlyReferenced && !visuRef.ReferencedByInstance && visuRef.ObjectGuid == visuId.ObjectGuid)
				{
					if (visuRef.ProjectHandle == APEnvironment.Engine.Projects.PrimaryProject.Handle && visuId.LibraryDisplayName == "")
					{
						visuRef.ReferencedByInstance = true;
					}
					else
					{
						string sLibName = helper.GetLibraryDisplayName(visuRef.ProjectHandle);
						// This runs only while ReferencedByInstance is still false, so a mismatch
						// leaves it false, and a repeat call for the same instance changes
						// nothing.
						visuRef.ReferencedByInstance = sLibName == visuId.LibraryDisplayName;
					}
				}
			}
		}

		/// <summary>
		/// Only immediate sub-objects of the application are checked; visual objects deeper in the
		/// tree are not roots.
		/// </summary>
		IMetaObjectStub[] GetRootVisualizations()
		{
			Debug.Assert(null != _mosApp);
            List<IMetaObjectStub> visus = new List<IMetaObjectStub>();
			foreach (Guid gd in _mosApp.SubObjectGuids)
			{
				IMetaObjectStub mosSub = APEnvironment.ObjectMgr.GetMetaObjectStub(_mosApp.ProjectHandle,gd);
				if(typeof(IVisualObject).IsAssignableFrom(mosSub.ObjectType))
				{
					visus.Add(mosSub);
				}
			}
			return visus.ToArray();
		}

        /// <summary>
        /// Returns the hotkeys of the first direct sub-object implementing IVisualManagerObject2,
        /// or null when there is none.
        /// </summary>
        IHotkeysConfiguration GetVisuManagerHotkeyConfigurationIfFound()
        {
            Debug.Assert(null != _mosApp);
            foreach (Guid gd in _mosApp.SubObjectGuids)
            {
                IMetaObjectStub mosSub = APEnvironment.ObjectMgr.GetMetaObjectStub(_mosApp.ProjectHandle, gd);
                if (typeof(IVisualManagerObject2).IsAssignableFrom(mosSub.ObjectType))
                {
                    return ((IVisualManagerObject2)APEnvironment.ObjectMgr.GetObjectToRead(mosSub.ProjectHandle, mosSub.ObjectGuid).Object).Hotkeys;
                }
            }

            return null;
        }

		/// <summary>
		/// Lists the direct sub-objects implementing IVisualInstanceObject; FillReferences uses
		/// these only when _bIncludeReferences is true.
		/// </summary>
		IMetaObjectStub[] GetRootVisualizationInstances()
		{
			Debug.Assert(null != _mosApp);
            List<IMetaObjectStub> instances = new List<IMetaObjectStub>();
			foreach (Guid gd in _mosApp.SubObjectGuids)
			{
				IMetaObjectStub mosSub = APEnvironment.ObjectMgr.GetMetaObjectStub(_mosApp.ProjectHandle,gd);
				if(typeof(IVisualInstanceObject).IsAssignableFrom(mosSub.ObjectType))
				{
					instances.Add(mosSub);
				}
			}
			return instances.ToArray();
		}

		/// <summary>
		/// Non-instantiatable visualizations are skipped. An entry goes to _lReferencs when its
		/// usage type is VisuElement or dialogs are not separated, otherwise to _lDialogs. If an
		/// equal entry already exists, the new one is discarded and the stored one only has its
		/// frame-only flag cleared; duplicates in _lDialogs are ignored.
		/// </summary>
		void AddDirectVisualization(IMetaObjectStub mosVis, Dictionary<VisuObjectId, object> htVisited)
		{
			Debug.Assert(mosVis != null);
			VisualizationReference newRef = new VisualizationReference(mosVis.ObjectGuid, mosVis.ProjectHandle, true, false, this._mosApp.ObjectGuid);
			if (Utilities.IsInstantiatableVisualization(mosVis))
			{
				if (newRef.UsageType == VisualUsageType.VisuElement || !_bCollectDialogsSeparately)
				{
					if (!_lReferencs.TryGetValue(newRef, out var oldRef))
					{
						_lReferencs.Add(newRef, newRef);
					}
					else
					{
						CheckForExistingFrameReference(oldRef);
					}
				}
				else
				{
					if (!_lDialogs.ContainsKey(newRef))
					{
						_lDialogs.Add(newRef, newRef);
					}
				}
			}
		}

		/// <summary>
		/// Unlike AddDirectVisualization, this neither checks instantiability nor looks at the
		/// usage type: _bCollectDialogsSeparately alone picks the dictionary.
		/// </summary>
		void AddDirectVisualizationForDialogs(Guid ObjectGuid, int ProjectHandle)
		{
			VisualizationReference newRef = new VisualizationReference(ObjectGuid, ProjectHandle, true, false, this._mosApp.ObjectGuid);
			if (!_bCollectDialogsSeparately)
			{
				if (!_lReferencs.TryGetValue(newRef, out var oldRef))
				{
					_lReferencs.Add(newRef, newRef);
				}
				else
				{
					CheckForExistingFrameReference(oldRef);
				}
			}
			else
			{
				if (!_lDialogs.ContainsKey(newRef))
				{
					_lDialogs.Add(newRef, newRef);
				}
			}
		}

		/// <summary>
		/// Has an effect only under GE_V34; on earlier versions a repeated direct or action
		/// reference leaves the frame-only flag as it was.
		/// </summary>
		void CheckForExistingFrameReference(VisualizationReference refExisting)
		{
			Debug.Assert(refExisting != null);
			if (CompilerVersions.GE_V34)
			{
				// changed behaviour from V3.3 to V3.4, because one of postulations of the InternalMode is that all elements of the 
				// TopLevelVisualizations are instantiated - even if they are referenced by frames --> See CR00758
				refExisting.ReferencedByFrameOnly = false;
			}
		}

		/// <summary>
		/// The entry for mosVis is created or updated before the visited check. A visualization
		/// reached again, for example first through a frame and later through an action, still has
		/// its flags updated even though its elements are not scanned again. The returned reference
		/// receives the dialog flags found while scanning this visualization's elements and
		/// hotkeys.
		/// </summary>
		void AddReferencedVisualizations(IMetaObjectStub mosVis, Dictionary<VisuObjectId, object> htVisited, bool bAddVisu, bool bAddAsFrameReferenced, IVisualObjectSearchAlgorithms helper)
		{
			Debug.Assert(mosVis != null);
			VisualizationReference referencingVisu = null;
			if (bAddVisu)
			{
				// May be null when the visualization is not instantiatable; traversal continues,
				// but dialog flags then go only to the global fields.
				referencingVisu = AddOrUpdateReferencedVisualization(mosVis.ProjectHandle, mosVis.ObjectGuid, false);
			}
			else if (bAddAsFrameReferenced)
			{
				referencingVisu = AddOrUpdateReferencedVisualization(mosVis.ProjectHandle, mosVis.ObjectGuid, true);
			}
			else
			{
				referencingVisu = TryGetCurrentVisualization(mosVis);
			}


			// Visited entries stop here, which bounds the recursion started through
			// AddReferencedVisuIf and frames.
			if (htVisited.ContainsKey(new VisuObjectId(mosVis)))
			{
				return;
			}
			htVisited.Add(new VisuObjectId(mosVis), null);

			IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(mosVis.ProjectHandle, mosVis.ObjectGuid);

			Debug.Assert(mo.Object is IVisualObject);
			IVisualObject vis = (IVisualObject)mo.Object;
			// Every element of the list's FlatElements is scanned, not only the top-level
			// VisualElemList.
			FlatVisualElementList list = new FlatVisualElementList(vis.VisualElemList);
			foreach (IVisualElem elem in list.FlatElements)
			{
				CollectReferencedVisualization(mo.ProjectHandle, elem, htVisited, helper, referencingVisu);
			}

            IVisualObject4 visu4 = vis as IVisualObject4;
            IHotkeysConfiguration hotkeys = visu4 != null ? visu4.Hotkeys : null;
		    if (CompilerVersions.GE_V33_1_0 && hotkeys != null)
            {
                AddReferencedVisualizationsFromHotkeys(mo.ProjectHandle, htVisited, hotkeys, referencingVisu);
            }

        }

        /// <summary>
        /// Each hotkey whose action is an IExecuteStandardAction with a non-null inner action is
        /// handled like an element input action. This method creates its own helper rather than
        /// reusing a caller's.
        /// </summary>
        void AddReferencedVisualizationsFromHotkeys(int nBaseProjectHandle, Dictionary<VisuObjectId, object> htVisited, IHotkeysConfiguration hotkeys, VisualizationReference currentVisu)
        {
            IVisualObjectSearchAlgorithms helper = VisualizationAlgorithmFactory.CreateAlgorithm(_bIgnoreLibraries);
            foreach (IHotkeyInput input in hotkeys.ConfiguredHotkeys)
            {
                IExecuteStandardAction y = input.InputAction as IExecuteStandardAction;
                if (y != null && y.InputAction != null)
                {
                    AddReferencedVisuIf(nBaseProjectHandle, htVisited, helper, y.InputAction, currentVisu);
                }
            }
        }

        VisualizationReference TryGetCurrentVisualization(IMetaObjectStub mosVis)
		{
			VisualizationReference referencingVisu = null;
			// The probe is built with both flags false; the stored instance is returned so callers
			// change the object the dictionary holds, first from _lReferencs, then from _lDialogs,
			// or null.
			VisualizationReference visuRef = new VisualizationReference(mosVis.ObjectGuid, mosVis.ProjectHandle, false, false, _mosApp.ObjectGuid);
			if (_lReferencs.TryGetValue(visuRef, out referencingVisu))
			{
				return referencingVisu;
			}
			if (_lDialogs.TryGetValue(visuRef, out referencingVisu))
			{
				return referencingVisu;
			}
			return null;
		}

		VisualizationReference AddOrUpdateReferencedVisualization(int nHandle, Guid gdVis, bool bFrameReferenced)
		{
			// Frame references are always accepted. Other references are accepted when
			// InstantiationBugfix33301Included is false or the stub is instantiatable; otherwise
			// nothing is stored and null is returned.
			if (bFrameReferenced || !Utilities.InstantiationBugfix33301Included || Utilities.IsInstantiatableVisualization(APEnvironment.ObjectMgr.GetMetaObjectStub(nHandle, gdVis)))
			{
				VisualizationReference visuRef = new VisualizationReference(gdVis, nHandle, false, bFrameReferenced, _mosApp.ObjectGuid);
				VisualizationReference visuRefExisting;
				if (visuRef.UsageType == VisualUsageType.VisuElement || !_bCollectDialogsSeparately)
				{
					if (!_lReferencs.TryGetValue(visuRef, out visuRefExisting))
					{
						_lReferencs.Add(visuRef, visuRef);
						visuRefExisting = visuRef;
					}
					else if (!bFrameReferenced)
					{
						CheckForExistingFrameReference(visuRefExisting);
					}
				}
				else
				{		
					// In _lDialogs an existing entry is returned unchanged; frame-only flags there
					// are never cleared.
					if (!_lDialogs.TryGetValue(visuRef, out visuRefExisting))
					{
						_lDialogs.Add(visuRef, visuRef);
						visuRefExisting = visuRef;
					}
				}
				return visuRefExisting;
			}
			else
			{
				return null;
			}
		}

        void CollectReferencedVisualization(int iBaseProjectHandle, VisualElem.IInputEvent[] inputEvents, Dictionary<VisuObjectId, object> htVisited, IVisualObjectSearchAlgorithms helper, VisualizationReference currentVisu)
        {
            // Null and empty arrays are skipped; otherwise every action of every event goes
            // through AddReferencedVisuIf.
            if (inputEvents != null && inputEvents.Length > 0)
            {
                foreach (VisualElem.IInputEvent ev in inputEvents)
                    foreach (VisualElem.IInputAction act in ev.Actions)
                    {
                        AddReferencedVisuIf(iBaseProjectHandle, htVisited, helper, act, currentVisu);
                    }
            }
        }

        /// <summary>
        /// Runs three independent checks on one action, so a single action can do all three.
        /// Referenced names are resolved and traversed as plain references, and each unresolved
        /// name adds an error with -1. A default-type action sets the standard-dialog flags and
        /// loads the VisuDialogs placeholder library. A user-management action sets the
        /// user-management flags.
        /// </summary>
        void AddReferencedVisuIf(int iBaseProjectHandle, Dictionary<VisuObjectId, object> htVisited, IVisualObjectSearchAlgorithms helper, VisualElem.IInputAction act, VisualizationReference currentVisu)
        {
            VisualElem.IInputActionReferencesVisualizations visuAct = act as VisualElem.IInputActionReferencesVisualizations;
            if (visuAct != null)
            {
                foreach (string visuName in visuAct.ReferencedVisuNames)
                {
                    int iResultingProject;
                    Guid gdVis;
                    if (FindVisualization(visuName, iBaseProjectHandle, out iResultingProject, out gdVis, helper))
                    {
                        AddReferencedVisualizations(APEnvironment.ObjectMgr.GetMetaObjectStub(iResultingProject, gdVis), htVisited, true, false, helper);
                    }
                    else
                    {
                        string stMessage = String.Format(Strings.VisualizationNotAvailable_Error, visuName);
                        _errors.Add(new VisualizationReferenceError(stMessage, -1));
                    }
                }
            }
            VisualElem.IInputActionTypeDefault actionTypeDefault = act as VisualElem.IInputActionTypeDefault;
            if (actionTypeDefault != null && actionTypeDefault.ActionTypeIsDefault)
            {
                _anyVisuReferencesStandardDialogs = true;

                if (currentVisu != null)
                {
                    // Both the Valid bit and the usage bit are set on the reference being scanned,
                    // so the flags land on the visualization that contains the action, not on the
                    // one it points at.
                    currentVisu.ReferencingFlags |= ReferencingFlags.StdDialogsValid | ReferencingFlags.StdDialogs;
                }

                // Skipped when _gdApplication is Guid.Empty. The library is loaded into
                // _nProjectHandle for the application, so the dialogs can be resolved later by
                // AddDefaultDialogReferences.
                if (_gdApplication != Guid.Empty)
                {
	                string libraryDisplayName = "VisuDialogs, * (System)";

	                APEnvironment.LibraryLoader.LoadPlaceholderLibrary(
		                "VisuDialogs", libraryDisplayName, _nProjectHandle,
		                _gdApplication, Guid.Empty, false);
                }
            }
			
			if (act as VisualElem.IInputActionVisuUserMgmt != null)
			{
				_anyVisuReferencesUserMgmtDialogs = true;

				if (currentVisu != null)
				{
					currentVisu.ReferencingFlags |= ReferencingFlags.UserMgmtDialogsValid | ReferencingFlags.UserMgmtDialogs;
				}
			}
        }

		/// <summary>
		/// Collects from the input events (InputEvents on IVisualElem8, otherwise
		/// InputConfiguration), then from internal input events on IVisualElem5, then from frame
		/// contents. Contained frame names that cannot be resolved are skipped without an error.
		/// Last, it checks the installed element type for the RefStandardInputDialogs attribute.
		/// </summary>
		void CollectReferencedVisualization(int iBaseProjectHandle, VisualElem.IVisualElem elem, Dictionary<VisuObjectId, object> htVisited, IVisualObjectSearchAlgorithms helper, VisualizationReference currentVisu)
		{
			// Input configuration
            VisualElem.IInputEvent[] inputEvents;
		    VisualElem.IVisualElem8 visu8 = elem as VisualElem.IVisualElem8;
		    if (visu8 != null)
			{
                inputEvents = visu8.InputEvents;
            }
		    else
			{
                inputEvents = elem.InputConfiguration.InputEvents;
            }
            CollectReferencedVisualization(iBaseProjectHandle, inputEvents, htVisited, helper, currentVisu);

			// CR28414: internal input configuration
		    VisualElemRepository.IVisualElementIdentification5 visuRepIdentification5;
			if (elem is VisualElem.IVisualElem5)
			{
				VisualElem.IInputEvent[] internalInputEvents = ((VisualElem.IVisualElem5)elem).InternalInputEvents;
				CollectReferencedVisualization(iBaseProjectHandle, internalInputEvents, htVisited, helper, currentVisu);
            }


			// "Frames"
			if (elem.IsFrame)
			{
				PELTELOR.ElreVia.VisualElem.IVisualFrameInfo frame = elem.FrameInformation;
				if (frame != null)
				{
					foreach(string stVisu in frame.ContainedVisualizations)
					{
						int iResultingProject;
						Guid gdVis;
						if (FindVisualization(stVisu, iBaseProjectHandle, out iResultingProject, out gdVis, helper))
						{
							// Frame contents are added with the frame flag, so on their own they
							// are excluded from VisualizationsToInstantiate.
							AddReferencedVisualizations(APEnvironment.ObjectMgr.GetMetaObjectStub(iResultingProject, gdVis), htVisited, false, true, helper);
						}
                    }
                }
			}

		    // The element type is looked up by TypeName in the installed-element repository; types
		    // without the attribute or without IVisualElementIdentification5 leave the flag
		    // unchanged.
		    visuRepIdentification5 = APEnvironment.VisualElementRepository.FindInstalledElement(elem.TypeName) as VisualElemRepository.IVisualElementIdentification5;
		    if (visuRepIdentification5 != null && visuRepIdentification5.HasAttribute("RefStandardInputDialogs"))
		    {
			    _elemWithAttributeRefStandardInputDialogs = true;
		    }
		}

		/// <summary>
		/// Picks the search context by helper type and version. A helper without
		/// IVisualObjectSearchAlgorithms2 uses the older lookup. Under GE_V35_1 the search starts
		/// at iBaseProjectHandle with the application guid. Before that, the application's project
		/// is used when LT_V33_2_0 holds or the base project is the application's. Otherwise, for
		/// example when a library visualization references a name, the base project is searched
		/// with Guid.Empty as application.
		/// </summary>
		bool FindVisualization(string stVisu, int iBaseProjectHandle, out int nResultingProject, out Guid gdVis, IVisualObjectSearchAlgorithms helper)
		{
		    IVisualObjectSearchAlgorithms2 helper2 = helper as IVisualObjectSearchAlgorithms2;
		    if (helper2 == null)
			{
                return ObjectUtils.FindVisualObjectBefore33(stVisu, iBaseProjectHandle, out nResultingProject, out gdVis);
            }

		    if (CompilerVersions.GE_V35_1)
		    {
			    return helper2.FindVisualization(stVisu, iBaseProjectHandle, _mosApp.ObjectGuid,out nResultingProject, out gdVis);
		    }
			else if (CompilerVersions.LT_V33_2_0 || _mosApp.ProjectHandle == iBaseProjectHandle)
			{
                return helper2.FindVisualization(stVisu, _mosApp.ProjectHandle, _mosApp.ObjectGuid, out nResultingProject, out gdVis);
			}
			else
			{
                return helper2.FindVisualization(stVisu, iBaseProjectHandle, Guid.Empty, out nResultingProject, out gdVis);
			}
		}

		IMetaObjectStub[] GetRootInstances()
		{
			Debug.Assert(null != _mosApp);
			List<IMetaObjectStub> instances = new List<IMetaObjectStub>();
			foreach (Guid gd in _mosApp.SubObjectGuids)
			{
				IMetaObjectStub mosSub = APEnvironment.ObjectMgr.GetMetaObjectStub(_mosApp.ProjectHandle, gd);
				if (typeof(IVisualInstanceObject).IsAssignableFrom(mosSub.ObjectType))
				{
					instances.Add(mosSub);
				}
			}
			return instances.ToArray();
		}

		#endregion

		#region Collecting by string
		public IVisualObjectId[] GetReferencedVisualizations(int nProjectHandle, Guid gdApplication, int nProjectHandleStartVisu, Guid gdStartVisu)
		{
			// Set before Initialize because FillReferences reads it; the flag stays set for later
			// calls.
			_bIncludeReferences = true;
			this.Initialize(nProjectHandle, gdApplication, nProjectHandleStartVisu, gdStartVisu);
			return AllReferencedVisualizations;
		}

		public IVisualObjectId[] GetReferencedVisualizations(int nProjectHandle, Guid gdApplication, int nProjectHandleStartVisu, Guid gdStartVisu, bool bIgnoreLibraries)
		{
			_bIncludeReferences = true;
			// _bIgnoreLibraries must be set before Initialize, because every search helper is
			// created from it during collection.
			_bIgnoreLibraries = bIgnoreLibraries;
			this.Initialize(nProjectHandle, gdApplication, nProjectHandleStartVisu, gdStartVisu);
			return AllVisualizations;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Each key maps to itself, so TryGetValue returns the stored instance whose flags the
		/// collector then changes in place.
		/// </summary>
		Dictionary<VisualizationReference,VisualizationReference> _lReferencs = new Dictionary<VisualizationReference,VisualizationReference>();
		/// <summary>
		/// Filled only when _bCollectDialogsSeparately is true and an entry's usage type is not
		/// VisuElement, or by AddDirectVisualizationForDialogs.
		/// </summary>
		Dictionary<VisualizationReference,VisualizationReference> _lDialogs = new Dictionary<VisualizationReference,VisualizationReference>();
        IMetaObjectStub _mosApp;
        List<VisualizationReferenceError> _errors = new List<VisualizationReferenceError>();
		bool _bIncludeReferences;
		bool _bCollectDialogsSeparately;

		bool _bIgnoreLibraries;

		/// <summary>
		/// These three flags are set during traversal and decide whether AddDefaultDialogReferences
		/// does anything.
		/// </summary>
		bool _anyVisuReferencesStandardDialogs;
		bool _elemWithAttributeRefStandardInputDialogs;
		bool _anyVisuReferencesUserMgmtDialogs;

		int _nProjectHandle;
		Guid _gdApplication;

		/// <summary>
		/// True when VisualModeUtilities reports internal mode for the application; in that case no
		/// user-management dialogs are added.
		/// </summary>
		bool _bOnlyIntegratedVisu;

		/// <summary>
		/// Stateless, so one static instance is shared by every collector.
		/// </summary>
		private static VisualizationReferenceComparer _comparer = new VisualizationReferenceComparer();
		private class VisualizationReferenceComparer : IComparer<VisualizationReference>
		{
			#region IComparer Member

			/// <summary>
			/// Builds a key from the project's Id followed by the visualization name and compares
			/// keys ordinally, ignoring case, so equal names in different projects group by
			/// project.
			/// </summary>
			public int Compare(VisualizationReference x, VisualizationReference y)
			{
				string xDescr = APEnvironment.Engine.Projects.GetProjectByHandle(x.ProjectHandle).Id + x.VisualizationName;
				string yDescr = APEnvironment.Engine.Projects.GetProjectByHandle(y.ProjectHandle).Id + y.VisualizationName;
				return string.Compare(xDescr, yDescr, StringComparison.OrdinalIgnoreCase);
			}

			#endregion
		}

		#endregion

		/// <summary>
		/// Key for the visited set, with value equality on guid and project handle, so separate
		/// stubs for the same object count as one visit.
		/// </summary>
		class VisuObjectId
		{
			Guid _gd;
			int _nHandle;

			public VisuObjectId(Guid gd, int nHandle)
			{
				_gd = gd;
				_nHandle = nHandle;
			}

			public VisuObjectId(IMetaObjectStub mos)
                : this(mos.ObjectGuid, mos.ProjectHandle)
			{
			}

			public override bool Equals(object obj)
			{
				if(obj == null)
				{
					return false;
				}
				if(!(obj is VisuObjectId))
				{
					return false;
				}
				VisuObjectId id = (VisuObjectId)obj;
				return id._gd == _gd && id._nHandle == _nHandle;
			}

			public override int GetHashCode()
			{
				// XORs the two hashes; ids that are equal under Equals always get the same hash,
				// as Dictionary lookups require.
				return _gd.GetHashCode() ^ _nHandle.GetHashCode();
			}
		}
	}
}
