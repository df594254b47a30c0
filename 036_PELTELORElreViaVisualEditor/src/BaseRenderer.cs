/*
 * An abstract base renderer that keeps state for one visu and leaves painting to subclasses. That
 * state covers the project handle and object GUID that identify the visu, a VisuState container, a
 * data reference and several drawing and entry flags. CachedTargetDisplaySize works out once which
 * display size the visu targets. It takes that size from the visu's own Specified size or from a
 * target, HMI or web client of a visualization manager whose start visu calls this visu. The same
 * pass creates the device image renderer. OffsetCoordinates and OffsetRect pass their values to it
 * and leave them unchanged while it is null.
 */
#region Using directives

using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;

using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Controls;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;

using VE = PELTELOR.ElreVia.VisualElem;
using VO = PELTELOR.ElreVia.VisualObject;
using VPC = PELTELOR.ElreVia.VisualPaintCommands;

#endregion

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// <b>BaseRenderer</b> represents a common base class for the main visu renderer.
    /// </summary>
    [TypeGuid("{F2FF1E2A-EB8F-4C81-A658-C22DD4D5CC7A}")]
    [StorageVersion("3.3.0.0")]
    public abstract class BaseRenderer: GenericObject2, IVisualEditorRenderer, IRendererExtension4
    {
        /// <summary>
        /// Subclasses implement clearing, invalidation, clipping and painting against their own
        /// surface.
        /// </summary>
        public abstract void ClearToBackground(Rectangle rect);
        public abstract void AddInvalidRect(Rectangle rect);
        public abstract void UnClipRect(Rectangle rect);
        public abstract void ClipRect(Rectangle rect);
        public abstract void Paint(Graphics g);

        /// <summary>
        /// The renderer's current size, which OffsetRect hands to the device image renderer along
        /// with the rectangle.
        /// </summary>
        public abstract Size Size { get; }

        private VisuState m_VisuState = new VisuState();
        /// <summary>
        /// Opaque medium grey brush (ARGB 255, 128, 128, 128) for subclasses to use.
        /// </summary>
        protected System.Drawing.SolidBrush _brushTargetFrame = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 128, 128, 128));

        private bool _cachedImages = true;

        /// <summary>
        /// Holds Size.Empty until CachedTargetDisplaySize assigns a size; later calls return this
        /// cached value.
        /// </summary>
        protected Size _targetDisplaySize = Size.Empty;
        /// <summary>
        /// While true, the next call to CachedTargetDisplaySize recomputes the size; that method
        /// clears it once it gets past its early exit.
        /// </summary>
        protected bool _bDetermineTargetDisplaySize = true;

        protected IVisuStateData _data;
        /// <summary>
        /// Created in CachedTargetDisplaySize only when a visualization manager is found, so it
        /// stays null for a visu without one.
        /// </summary>
        internal DeviceImageRenderer _deviceImageRenderer;

        /// <summary>
        /// Gets or sets the project handle of the project containing the visu.
        /// </summary>
        /// <value>The project handle of the project containing the visu.</value>
        public int ProjectHandle
        {
            get { return _projectHandle; }
            set { _projectHandle = value; }
        }

        /// <summary>
        /// Gets or sets the object GUID of the container of this visu.
        /// </summary>
        /// <value>The object GUID of the container of this visu.</value>
        public virtual System.Guid ObjectGuid
        {
            get { return _objectGuid; }
            set { _objectGuid = value; }
        }

        /// <summary>
        /// Gets the container providing shared and cached visu images.
        /// </summary>
        /// <value>The container providing shared and cached visu images.</value>
        public virtual IVisuState VisuState
        {
            get { return m_VisuState; }
        }

        /// <summary>
        /// Plain accessor with no checks; null is stored and returned as given.
        /// </summary>
        public IVisuStateData Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the visu is currently drawn using antialiasing.
        /// </summary>
        /// <value>
        ///		<c>True</c> if the visu is currently drawn using antialiasing, <c>false</c> otherwise.
        /// </value>
        public bool AntialiasedDrawing
        {
            // Read from OptionHelper on every access rather than stored per renderer.
            get { return OptionHelper.AntialiasedDrawing; }
        }

        /// <summary>
        /// The flags below are plain stored values with no side effects on set.
        /// </summary>
        bool _bSemiTransparentDrawingInCurrentVisu;
        public bool SemiTransparentDrawing
        {
            get { return _bSemiTransparentDrawingInCurrentVisu; }
            set { _bSemiTransparentDrawingInCurrentVisu = value; }
        }

        public bool CacheImages
        {
            get { return _cachedImages; }
            set { _cachedImages = value; }
        }

        bool _committingEnteredValue;
        public bool CommittingEnteredValue
        {
            get { return _committingEnteredValue; }
            set { _committingEnteredValue = value; }
        }

        bool _bAntialiasingInactive;
        public bool AntialiasingInactive
        {
            get { return _bAntialiasingInactive; }
            set { _bAntialiasingInactive = value; }
        }
        
        /// <summary>
        /// This method indicates whether this visu is called by the visualization manager that corresponds to a start visu.
        /// </summary>
        public bool IsInCallTreeOfStartVisu(PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms2 searchHelper, string stStartVisu, int nProjectHandleVisuManager,
            Guid gdAppl, Guid gdVisu, int nProjectHandleVisu, bool bIgnoreLibraries)
        {
            // Builds a new VisualUsageCheckerCached around the caller's search helper on each call
            // and returns its answer unchanged.
            VisualUsageCheckerCached cachedChecker = new VisualUsageCheckerCached(searchHelper);
            return cachedChecker.IsInCallTreeOfStartVisu(stStartVisu, nProjectHandleVisuManager, gdAppl, gdVisu, nProjectHandleVisu, bIgnoreLibraries);
        }

        internal void OffsetCoordinates(ref int iX, ref int iY, float fZoomFactor, bool bOnline)
        {
            // Without a device image renderer the coordinates pass through untouched.
            if (_deviceImageRenderer != null)
            {
                _deviceImageRenderer.OffsetCoordinates(ref iX, ref iY, fZoomFactor, bOnline);
            }
        }
        public void OffsetRect(ref Rectangle rect, float fZoomFactor, bool bOnline)
        {
            if (_deviceImageRenderer != null)
            {
                // Unlike OffsetCoordinates, this also gives the device image renderer the
                // renderer's Size.
                _deviceImageRenderer.OffsetRect(ref rect, fZoomFactor, bOnline, this.Size);
            }
        }

        /// <summary>
        /// In designtime, determines size of the the Targetsize of the current profile.
        /// This is done only ONCE so harddisc access doesn't happen again and again.
        /// </summary>
        protected Size CachedTargetDisplaySize()
        {
            // The flag makes the manager lookup and object reads below run once instead of on
            // every paint.
            if (_bDetermineTargetDisplaySize)
            {//Only once when Visu is shown and not 2 Times for each Client!
                int iProjectHandle = ProjectHandle;
                Guid gdObject = ObjectGuid;
                // This early exit returns Size.Empty but leaves the flag set, so a later call
                // tries again once the object exists and a profile is active.
                if (!APEnvironment.ObjectMgr.ExistsObject(iProjectHandle, gdObject) || APEnvironment.VisualProfileMgr.ActiveProfile == null)
                    return Size.Empty;


                IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(iProjectHandle, gdObject);
                // Checked only in debug builds; a release build would fail on the GetProperty call
                // below if mo were null.
                Debug.Assert(mo != null, "mo != null");

                bool bSizeFromVisu = false;

                //#Try to get TargetSize from Visu itself
                VO.IVisualProperty2 visualprop = mo.GetProperty(Guids.VisualPropertyGuid) as VO.IVisualProperty2;
                // The Specified size mode takes the size from the visu itself. It wins over every client size
                // below, because the client branch only assigns when bSizeFromVisu is false.
                if (visualprop != null && visualprop.VisuSizeMode == VO.VisualVisuSizeMode.Specified)
                {
                    // The Specified size is kept even though the client loop below still runs,
                    // because the assignment there is guarded by bSizeFromVisu.
                    _targetDisplaySize = visualprop.Size;
                    _bDetermineTargetDisplaySize = false;//done
                    bSizeFromVisu = true;
                }

                //#find appl or Componente (because projectobject not of IAppl_compo!)
                Guid gdUsingApplOrComp = APEnvironment.ObjectMgr.GetMetaObjectStub(iProjectHandle, gdObject).ParentObjectGuid;
                IMetaObjectStub metaVisuMan = null;
                if (gdUsingApplOrComp != Guid.Empty)
                {
                    Guid gd = Guid.Empty;
                    IMetaObjectStub metaStub = APEnvironment.ObjectMgr.GetMetaObjectStub(iProjectHandle, gdUsingApplOrComp);
                    // Only an application parent is searched for a visualization manager; any
                    // other parent type leaves metaVisuMan null and no client size applies.
                    if (typeof(PELTELOR.ElreVia.ApplicationObject.IApplicationObject).IsAssignableFrom(metaStub.ObjectType))
                    {
                        gd = Utilities.FindVisualManager(iProjectHandle, gdUsingApplOrComp);
                        if (gd != Guid.Empty)
                        {
                            metaVisuMan = APEnvironment.ObjectMgr.GetMetaObjectStub(iProjectHandle, gd);
                        }
                    }
                }
                else
                {//try to detect the only one in project
                    // With no parent, a manager is used only if the project has exactly one; with
                    // zero or several, metaVisuMan stays null.
                    ICollection<IMetaObjectStub> stubs = Utilities.FindAllVisualizationManagers(iProjectHandle);
                    if (stubs.Count == 1)
                        metaVisuMan = Fun.First<IMetaObjectStub>(stubs);
                }

                //#Try to get Targetsize of Appl/Comp
                Size sizeByTM = Size.Empty;
                Size sizeByWV = Size.Empty;
                Size sizeByHmi = Size.Empty;

                // A single search helper is shared by every call-tree check in the loop below.
                VO.IVisualObjectSearchAlgorithms2 searchHelper = APEnvironment.CreateVisualizationAlgorithmHelper();
                bool bIstVisuUsedByTargetManager = false;
                bool bIstVisuUsedByWVisuManager = false;
                bool bIstVisuUsedByHmiManager = false;

                if (metaVisuMan != null)
                {
                    // Each client under the manager is inspected. If several clients share a kind,
                    // the last one's flag and size overwrite the earlier ones.
                    foreach (Guid gd in metaVisuMan.SubObjectGuids)
                    {
                        IMetaObjectStub metaStub = APEnvironment.ObjectMgr.GetMetaObjectStub(metaVisuMan.ProjectHandle, gd);
                        if (typeof(VO.IWebVisualizationObject).IsAssignableFrom(metaStub.ObjectType))
                        {
                            //#WebVisu
                            IMetaObject moWeb = APEnvironment.ObjectMgr.GetObjectToRead(metaVisuMan.ProjectHandle, gd);
                            Debug.Assert(moWeb != null);
                            VO.IWebVisualizationViewSettings webset = ((VO.IWebVisualizationObject)moWeb.Object).ViewSettings;
                            // The final true asks the check to ignore libraries; the visu counts
                            // as used when this web client's start visu reaches it.
                            bIstVisuUsedByWVisuManager = IsInCallTreeOfStartVisu(searchHelper, webset.StartVisu,
                                metaVisuMan.ProjectHandle, metaVisuMan.ParentObjectGuid, ObjectGuid, iProjectHandle, true);
                            sizeByWV = webset.ClientSize;
                        }
                        else if (typeof(VO.ITargetVisualizationObject).IsAssignableFrom(metaStub.ObjectType))
                        {
                            //#TargetVisu
                            IMetaObject moTarget = APEnvironment.ObjectMgr.GetObjectToRead(metaVisuMan.ProjectHandle, gd);
                            Debug.Assert(moTarget != null);
                            VO.ITargetVisualizationViewSettings toset = ((VO.ITargetVisualizationObject)moTarget.Object).ViewSettings;
                            bIstVisuUsedByTargetManager = IsInCallTreeOfStartVisu(searchHelper, toset.StartVisu, metaVisuMan.ProjectHandle, metaVisuMan.ParentObjectGuid, ObjectGuid, iProjectHandle, true);
                            VisualizationTargetsettings targetsettings = new VisualizationTargetsettings(moTarget);
                            // The target settings size wins; the client's own ClientSize is only
                            // the fallback when it comes back empty.
                            sizeByTM = targetsettings.TargetDisplaySize;
                            if (sizeByTM == Size.Empty)
                            {
                                sizeByTM = toset.ClientSize;
                            } 
                        }
                        else if (typeof(VO.IHMIVisualizationObject).IsAssignableFrom(metaStub.ObjectType))
                        {
                            //#HMIVisu
                            IMetaObject moHmi = APEnvironment.ObjectMgr.GetObjectToRead(metaVisuMan.ProjectHandle, gd);
                            Debug.Assert(moHmi != null);
                            VO.IHMIVisualizationObject viviset = (VO.IHMIVisualizationObject)moHmi.Object;
                            if (viviset != null)
                            {
                                VO.ICommonVisualizationClientViewSettings toset = ((VO.IVisualizationClientObject2)viviset).CommonViewSettings;
                                bIstVisuUsedByHmiManager = IsInCallTreeOfStartVisu(searchHelper, toset.StartVisu, metaVisuMan.ProjectHandle, metaVisuMan.ParentObjectGuid, ObjectGuid, iProjectHandle, true);
                            }
                            else
                                bIstVisuUsedByHmiManager = true;
                            VisualizationTargetsettings targetsettings = new VisualizationTargetsettings(viviset.HMIDeviceIdentification);
                            sizeByHmi = targetsettings.TargetDisplaySize;
                            if (sizeByHmi == Size.Empty)
                            {
                                // With no size from the HMI device identification, the fixed 2000
                                // by 2000 default is used.
                                sizeByHmi = DEFAULT_TARGET_SIZE;
                            }
                        }
                    }
                    //#determine if the Size is used that is defined by Profile
                    VO.IVisualObject visobj = mo.Object as VO.IVisualObject;
                    VO.IVisualInterfaceService visualInterfaceService = APEnvironment.CreateVisualInterfaceService();
                    visualInterfaceService.Initialize(visobj);
                    VO.IVisualInterfaceVariable[] swVars = visualInterfaceService.GetVariables(VO.GetVariablesRequest.KnownByInterface);
                    _deviceImageRenderer = new DeviceImageRenderer(metaVisuMan.ProjectHandle, metaVisuMan.ObjectGuid, swVars.Length > 0);

                    // Priority is target, then HMI, then web. For example, a visu reached by both
                    // a web and an HMI start visu gets sizeByHmi.
                    if (!bSizeFromVisu)
                    {
                        if (bIstVisuUsedByTargetManager)
                        {
                            _targetDisplaySize = sizeByTM;
                        }
                        else if (bIstVisuUsedByHmiManager)
                        {
                            _targetDisplaySize = sizeByHmi;
                        }
                        else
                        {
                            if (bIstVisuUsedByWVisuManager)
                            {
                                _targetDisplaySize = sizeByWV;
                            }
                            else
                            {
                                // A visu reached by no client still takes the target manager size,
                                // which is Size.Empty when the manager has no target client.
                                _targetDisplaySize = sizeByTM;
                            }

                        }
                    }
                }//if metaVisuMan != null
                // Cleared even when no manager was found, so a visu without one keeps returning
                // the cached value from then on.
                _bDetermineTargetDisplaySize = false;//done
            }
            // The cached size is returned unchanged on every later call without touching the
            // object manager.
            return _targetDisplaySize;
        }
        /// <summary>
        /// Initial values used until callers assign ProjectHandle and ObjectGuid;
        /// CachedTargetDisplaySize reads them through those properties.
        /// </summary>
        protected int _projectHandle = -1;
        protected System.Guid _objectGuid = System.Guid.Empty;
     
        /// <summary>
        /// Fallback for HMI clients whose device identification yields no display size.
        /// </summary>
        protected static readonly Size DEFAULT_TARGET_SIZE = new Size(2000, 2000);
    }
}
