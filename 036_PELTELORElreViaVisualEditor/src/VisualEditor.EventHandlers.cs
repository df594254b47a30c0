/*
 * Wires the visualization editor to the environment and reacts to what happens there.
 * OnHandleCreated subscribes handlers to frame, object manager, style repository, option storage
 * and online download events, and OnHandleDestroyed removes the same handlers and leaves online
 * mode. Object add, modify and remove notices refresh the toolbox, styles, target display size,
 * cached images and the paint cache, depending on the object's type. Visual manager settings
 * decide semi-transparent drawing and auto font size reduction for the renderers. Drag and drop
 * either creates an element from a toolbox item or applies a dragged string to the single selected
 * element, and is refused while online. Online actions run either at once or posted to the primary
 * thread, with the _omitPainting counter raised while a posted action is pending.
 */
#region Using directives

using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.LibManObject;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.ToolBox;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualEditor.Clipboard;
using PELTELOR.ElreVia.VisualEditor.DnD;
using PELTELOR.ElreVia.VisualEditor.MonitoringUI;
using PELTELOR.ElreVia.VisualEditor.OfflinePainting;
using PELTELOR.ElreVia.VisualEditor.Printing;
using PELTELOR.ElreVia.VisualEditor.VisuGenerated;
using PELTELOR.ElreVia.VisualEditor.VisuRepository;
using PELTELOR.ElreVia.VisualEditorBase;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualPaintCommands;
using PELTELOR.ElreVia.VisualPaintCommands.Printing;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.Namespaces;
using PELTELOR.ElreVia.TargetConfigurationObject;

#endregion

namespace PELTELOR.ElreVia.VisualEditor
{
    #region class VisualEditor

    /// <summary>
    /// <c>UserControl</c> representing the visualization editor content.
    /// </summary>
    public partial class VisualEditor :
        UserControl,
        IVisualEditor3,
        IHasOnlineMode2,
        IHasTagToolBoxItems,
        IPropertyViewModelProvider4,
        IKeyHandlingView,
        IVisualElemListProvider, 
        IHasAssociatedOnlineHelpTopic2,
        INotifyOnVisibilityChanged
    {
        /// <summary>
        /// Switches the toolbox back to its pointer tool after an item has been used, passing the
        /// item that was active. Does nothing when _toolBoxItems is null.
        /// </summary>
        private void SelectPointerTool(IToolBoxItem currentItem)
        {
            // The assertion only fires in debug builds. Release builds pass a null item straight
            // on to SelectPointerTool.
            Debug.Assert(currentItem != null, "currentItem != null");
            if (_toolBoxItems != null)
            {
                _toolBoxItems.SelectPointerTool(_toolBoxView, currentItem);
            }
        }


        #region IPropertyViewModelProvider Members

        /// <summary>
        /// Returns the <see cref="IPropertyView"/> instance associated with this <see cref="VisualEditor"/>.
        /// </summary>
        public IPropertyView PropertyView
        {
            // This is the view recorded by OnFrameViewOpened. It is null until a suitable property
            // view opens, and becomes null again when that view closes or the handle is destroyed.
            get { return _propertyView; }
        }

        #endregion

        #region IHasOnlineMode Members

        /// <summary>
        /// Returns a value indicating that the <see cref="VisualEditor"/> is in online mode.
        /// </summary>
        public bool IsOnline()
        {
            // Both conditions are required. ChangeToOfflineMode clears the flag and the renderer
            // together, so the editor counts as online only while a live renderer exists.
            if (_onlineStateInfo.Online && _onlineRenderer != null)
                return true;
            else
                return false;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Whenever the toolbox switches tabs, any selected creation tool is dropped back to the
        /// pointer. Nothing happens when no item is selected.
        /// </summary>
        private void VisualEditor_SelectedTabChanged(object sender, EventArgs e)
        {
            IToolBoxItem currentItem = _toolBoxView.SelectedItem;
            if (currentItem != null)
            {
                this.SelectPointerTool(currentItem);
            }
        }

        /// <summary>
        /// When an editor other than the hosting compound editor comes to the front, the target
        /// display size is invalidated so it is recomputed later. A standalone editor (null
        /// _compoundEditor) ignores this event.
        /// </summary>
        private void OnFrameActiveViewChanged(Object sender, EventArgs e)
        {
            IEditorView activeView = APEnvironment.Engine.Frame.EditorViewInFront;
            // If no editor view is in front, or that view has no editor, there is nothing to
            // compare against.
            if (activeView == null || activeView.Editor == null)
            {
                // can't do anything here..
                return;
            }

            if (_compoundEditor != null)
            {
                if (activeView.Editor == _compoundEditor)
                {
                    return;
                }
                else
                {
                    Debug.Assert(_offlineRenderer != null, "_offlineRenderer != null");
                    // Reached only when a different editor is now in front of the compound editor
                    // that hosts this control.
                    _offlineRenderer.InvalidateTargetDisplaySize();
                }
            }
        }

        /// <seealso cref="UserControl.OnHandleCreated"/>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The base call runs first, so the handle exists before any handler can be invoked.
            // Every subscription below is removed again in OnHandleDestroyed. Without that
            // removal, the long-lived environment objects would keep this control reachable and
            // keep calling into it.
            base.OnHandleCreated(e);
            APEnvironment.Engine.Frame.ViewOpened += new ViewEventHandler(this.OnFrameViewOpened);
            APEnvironment.Engine.Frame.ViewClosed += new ViewEventHandler(this.OnFrameViewClosed);
            // Only frames that implement IFrame8 offer ActiveViewChanged. Other frames never
            // trigger OnFrameActiveViewChanged.
            if (APEnvironment.Engine.Frame is IFrame8)
            {
                ((IFrame8) APEnvironment.Engine.Frame).ActiveViewChanged += new EventHandler(OnFrameActiveViewChanged);
            }

            APEnvironment.ObjectMgr.ObjectModified += new ObjectModifiedEventHandler(this.OnObjectModified);
            APEnvironment.ObjectMgr.ObjectAdded += new ObjectEventHandler(OnObjectAdded);
            APEnvironment.ObjectMgr.ObjectRemoved += new ObjectRemovedEventHandler(OnObjectRemoved);
            APEnvironment.VisualizationStylesRepository.InstallationChanged += new EventHandler(OnStylesInstallationChanged);
            APEnvironment.OptionStorage.OptionChanged += new OptionEventHandler(OnOptionChanged);
            APEnvironment.OnlineMgr.AfterApplicationDownload += new AfterApplicationDownloadEventHandler(OnAfterApplicationDownload);
            // a property view open before the editor is kept as one that opens after it
            IPropertyView propertyView = FindPropertyView();
            // The sender argument is not used by OnFrameViewOpened, so passing this is harmless. A
            // toolbox view that is already open is not picked up here, because FindPropertyView is
            // the only lookup.
            if (propertyView != null)
                OnFrameViewOpened(this, new ViewEventArgs((IView)propertyView));

            // With forceAsync false, this runs at once unless AsyncEventOnlineHandling is set.
            // Reconnect is false because no download has just happened.
            SafeAdaptOnlineMode(false, false);
        }
        
        /// <summary>
        /// Wraps AdaptOnlineMode for ExecuteOnlineAction. On the deferred path, _omitPainting is
        /// incremented at once on the calling thread and decremented after AdaptOnlineMode has run
        /// on the primary thread, so the counter stays raised while the work is pending. On the
        /// immediate path neither delegate runs and the counter does not change. Interlocked is
        /// used because the increment and the decrement can happen on different threads.
        /// </summary>
        private void SafeAdaptOnlineMode(bool forceAsync, bool reconnect)
        {
            ExecuteOnlineAction(forceAsync, delegate { AdaptOnlineMode(reconnect); }, delegate { System.Threading.Interlocked.Decrement(ref _omitPainting); }, delegate { System.Threading.Interlocked.Increment(ref _omitPainting); });
        }

        /// <summary>
        /// Runs taskToExecute either directly or posted to the primary thread. The two optional
        /// actions are used only on the posted path: one runs before posting, on the caller's
        /// thread, and the other runs after the task inside the posted delegate.
        /// </summary>
        private void ExecuteOnlineAction(bool forceAsync, Action taskToExecute, Action optTaskToExecuteAfterNormal, Action optSyncActionInCaseOfAsyncExecution)
        {
            Debug.Assert(taskToExecute != null, "action != null");
            if (forceAsync || AsyncEventOnlineHandling)
            {
                if (optSyncActionInCaseOfAsyncExecution != null)
                {
                    // Runs before the post, so its effect is already in place before the queued
                    // task can start.
                    optSyncActionInCaseOfAsyncExecution();
                }
                APEnvironment.Engine.InvokeInPrimaryThread(new VoidDelegate(delegate
                                                                                {
                                                                                    taskToExecute();
                                                                                    if (optTaskToExecuteAfterNormal != null)
                                                                                    {
                                                                                        optTaskToExecuteAfterNormal();
                                                                                    }
                                                                                }), new object[0], true);
            }
            else
            {
                // Immediate path: both optional actions are skipped, so anything they would
                // balance is never touched here.
                taskToExecute();
            }
        }

        /// <summary>
        /// After the application that the online renderer shows has been downloaded again, the
        /// online session is torn down and rebuilt.
        /// </summary>
        private void OnAfterApplicationDownload(object sender, OnlineEventArgs e)
        {
            // Downloads of other applications are ignored, and so is every download while the
            // editor is offline (null renderer).
            if (_onlineRenderer != null && e.GuidObject == _onlineRenderer.ApplicationGuid)
            {
                // Going offline first means AdaptOnlineMode starts from a clean offline state,
                // this time with reconnect set to true. This call is made directly rather than
                // through SafeAdaptOnlineMode, so it is never deferred and _omitPainting is not
                // touched.
                ChangeToOfflineMode();
                AdaptOnlineMode(true);
            }
        }

        private void OnOptionChanged(object sender, OptionEventArgs e)
        {
            // Only this one option key, compared by its name string, causes a restyle. Every other
            // option change is ignored.
            if (e.OptionKey.Name == "{5A544FB7-B807-448a-AF2B-E87654D367AB}")
            {
                InvalidateStyles();
            }
        }

        private void OnStylesInstallationChanged(object sender, EventArgs e)
        {
            // Installing or removing style packages goes through the same full restyle as a style
            // option change.
            InvalidateStyles();
        }

        /// <summary>
        /// The checks below are not exclusive. A single modified object can clear the tree builder,
        /// drop cached images, refresh the toolbox, restyle the editor and resize the target
        /// display, depending on which interfaces its type implements.
        /// </summary>
        private void OnObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            // Both the GUID and the project handle must match for the object to count as the
            // edited one. The same GUID in another project is still processed.
            if (e.ObjectGuid == _objectGuid && e.ProjectHandle == _nProjectHandle)
            {
                // This is already handled by the object itself!
                return;
            }

            // This one stub supplies the type and name used by all the following type tests except
            // the device check.
            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            // A change to a library manager or a device object clears the tree builder held by the
            // shared VisualObjectManager.
            if (typeof(ILibManObject).IsAssignableFrom(mos.ObjectType) || typeof(IDeviceObject).IsAssignableFrom(mos.ObjectType))
            {
                VisualObjectManager.Singleton.ClearTreeBuilder();
            }

            // Fix of Bug #18867
            if (typeof(IVisualObject).IsAssignableFrom(mos.ObjectType))
            {
                // The cached image of the modified visual object is discarded so it is drawn
                // again. The toolbox is refreshed only when the modified visual is a different one
                // from the visual being edited. The repaint below happens in either case.
                VisualObjectManager.Singleton.ClearManagedVisualObjectImage(mos.ProjectHandle, mos.ObjectGuid);
                if (_metaObject != null)
                {
                    if (mos.ProjectHandle != _metaObject.ProjectHandle || mos.ObjectGuid != _metaObject.ObjectGuid)
                    {
                        InvalidateToolBox();
                    }
                }
                Invalidate();
            }

            // Image pools refresh the toolbox, except the pool named "__VisualizationStyle".
            if (typeof(IImagePoolObject).IsAssignableFrom(mos.ObjectType) && !mos.Name.Equals("__VisualizationStyle"))
            {
                // Fix #18883
                InvalidateToolBox();
            }

            // Check if a visualization style is modified
            if (typeof(IVisualManagerObject).IsAssignableFrom(mos.ObjectType))
            {
                // Check if transparent drawing is turned on or off
                InvalidateStyles();
                // Check again, maybe styles are updated some milliseconds later,
                // so make it asynchron.
                Timer t = new Timer();
                // This is a one-shot delay of 500 ms. The Tick handler restyles once more and then
                // stops the timer, so it fires a single time. A Windows Forms Timer raises Tick on
                // the UI thread, so InvalidateStyles runs there.
                t.Interval = 500;
                t.Tick += delegate(object et, EventArgs s)
                              {
                                  InvalidateStyles();
                                  t.Stop();
                              };
                t.Start();

                // Check if AutoFontSizeReduction is turned on or off
                if (CompilerVersions.GE_V35_6)
                {
                    // On this path the modified object is itself the visual manager, so its
                    // settings are read directly.
                    IVisualManagerObject vmo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid).Object as IVisualManagerObject;
                    UpdateTransparencyValue(vmo);
                    CheckSettingAutoFontSizeReduction(vmo);
                }
            }

            // Fix for Bug #19095
            IMetaObjectStub devicestub = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            // Device objects get their own check. It looks up the stub again for the same object.
            if (typeof(IDeviceObject7).IsAssignableFrom(devicestub.ObjectType))
            {
                IDeviceObject7 deviceObject = APEnvironment.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid).Object as IDeviceObject7;
                // Device changes matter here only while the device reports IsInUpdate. At other
                // times the display size is left as it is.
                if (deviceObject.IsInUpdate)
                {
                    _offlineRenderer.InvalidateTargetDisplaySize();

                    if (CompilerVersions.GE_V35_6)
                    {
                        // Check for turning Transparency on or off
                        Guid guidVmo = Utilities.FindVisualManagerUnderDevice(e.ProjectHandle, e.ObjectGuid);
                        // Guid.Empty means no visual manager exists under the device, so the
                        // transparency setting is left as it was.
                        if (guidVmo != Guid.Empty)
                        {
                            IVisualManagerObject vmo = APEnvironment.ObjectMgr.GetObjectToRead(e.ProjectHandle, guidVmo).Object as IVisualManagerObject;
                            UpdateTransparencyValue(vmo);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Chooses where the renderer settings come from. An editor without an object gets
        /// defaults. An object without a parent is treated as a global visualization and uses the
        /// visual manager of the project's single application. Any other object uses the visual
        /// manager under its parent.
        /// </summary>
        private void LoadSomeVisualManagerValues()
        {
            if (ObjectGuid == Guid.Empty)
            {
                LoadVisualManagerValuesForEmptyEditorGuid();
                return;
            }

            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(ProjectHandle, ObjectGuid);
            if (mos.ParentObjectGuid == Guid.Empty)
            {
                LoadVisualManagerValuesForGlobalVisus();
            }
            else
            {
                LoadVisualManagerValuesForApplicationVisus(mos);
            }
        }

        private void LoadVisualManagerValuesForEmptyEditorGuid()
        {
            Debug.Assert(_offlineRenderer != null, "_offlineRenderer != null");
            // With no object to read settings from, both renderers default to semi-transparent
            // drawing on.
            _offlineRenderer.SemiTransparentDrawing = true; // default - semi trans is turned on 
            if (_onlineRenderer != null)
            {
                _onlineRenderer.SemiTransparentDrawing = true;
            }

            return;
        }

        private void LoadVisualManagerValuesForGlobalVisus()
        {
            // If GetSingleApplicationGuid yields Guid.Empty, semi-transparency is switched on as
            // in the no-object case.
            Guid guidApp = Utilities.GetSingleApplicationGuid(ProjectHandle);
            if (guidApp == Guid.Empty)
            {
                Debug.Assert(_offlineRenderer != null, "_offlineRenderer != null");
                _offlineRenderer.SemiTransparentDrawing = true;
                if (_onlineRenderer != null)
                {
                    _onlineRenderer.SemiTransparentDrawing = true;
                }
                return;
            }
            // If the application has no visual manager, neither setting changes and the renderers
            // keep their previous values.
            Guid guid = Utilities.FindVisualManager(ProjectHandle, guidApp);
            if (guid != Guid.Empty)
            {
                IVisualManagerObject vmo = APEnvironment.ObjectMgr.GetObjectToRead(ProjectHandle, guid).Object as IVisualManagerObject;
                UpdateTransparencyValue(vmo);
                CheckSettingAutoFontSizeReduction(vmo);
            }
        }

        private void LoadVisualManagerValuesForApplicationVisus(IMetaObjectStub mos)
        {
            // The visual manager is looked up under the object's parent. If none is found, nothing
            // changes.
            Guid vmoguid = Utilities.FindVisualManager(ProjectHandle, mos.ParentObjectGuid);
            if (vmoguid != Guid.Empty)
            {
                IVisualManagerObject vmo = APEnvironment.ObjectMgr.GetObjectToRead(ProjectHandle, vmoguid).Object as IVisualManagerObject;
                UpdateTransparencyValue(vmo);
                CheckSettingAutoFontSizeReduction(vmo);
            }
        }

        /// <summary>
        /// Check Setting AutoFontSizeReduction on VisualManagerObject and change VisuStateProvider for using correct StateData accordingly.
        /// </summary>
        /// <param name="vmo">Visualization manager.</param>
        private void CheckSettingAutoFontSizeReduction(IVisualManagerObject vmo)
        {
            if (Utilities.GetCurrentVisuElemsVersion() >= new Version(3, 5, 12, 0))
            {
                // set the AutoFontSizeReduction - property in OfflineRenderer
                IVisualManagerObject10 vmo10 = vmo as IVisualManagerObject10;
                if (vmo10 != null && vmo10.FontSettings != null)
                {
                    if (vmo10.FontSettings.AutoFontSizeReduction)
                    {
                        // State data is created only when the feature is being turned on. When it
                        // is being turned off and Data is null, nothing needs changing, so nothing
                        // is created.
                        if (_offlineRenderer.Data == null)
                        {
                            _offlineRenderer.Data = new VisuStateDataOffline();
                        }
                        // State data that does not implement IVisuStateData2 is left as it is,
                        // with no error.
                        IVisuStateData2 visuStateData2 = _offlineRenderer.Data as IVisuStateData2;
                        if (visuStateData2 != null)
                        {
                            visuStateData2.AutoFontSizeReduction = true;
                        }
                    }
                    else
                    {

                        if (_offlineRenderer.Data != null)
                        {
                            IVisuStateData2 visuStateData2 = _offlineRenderer.Data as IVisuStateData2;
                            if (visuStateData2 != null)
                            {
                                visuStateData2.AutoFontSizeReduction = false;
                            }
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Decides semi-transparent drawing for both renderers. It is forced off unless the target
        /// constraints report support for it, or the current display variants include an HMI or web
        /// target. When it is allowed, the value comes from the manager's view settings.
        /// </summary>
        private void UpdateTransparencyValue(IVisualManagerObject vmo)
        {
            bool supportSemiTransparentDrawing = false;
            // A missing provider, or one that does not implement
            // IAvailableTargetConstraintsProvider7, counts as no support.
            if (_targetConstraintsProvider != null && _targetConstraintsProvider is IAvailableTargetConstraintsProvider7)
            {
                supportSemiTransparentDrawing = ((IAvailableTargetConstraintsProvider7)_targetConstraintsProvider).SupportSemiTransparentDrawing;
            }
            bool hmi = false;
            if (!supportSemiTransparentDrawing)
            {
                // The display variants are queried only when the constraints report no support.
                // They are resolved for the application that owns this visual manager.
                IVisualInformationService2 vis = APEnvironment.CreateVisualizationInformationService();
                Guid appGuid = Utilities.GetApplicationGuid(vmo.MetaObject.ProjectHandle, vmo.MetaObject.ObjectGuid);
                // The variant is a flag set, so each target kind is tested with a bitwise AND.
                EDisplayVariant variant = vis.GetCurrentDisplayVariants(vmo.MetaObject.ProjectHandle, appGuid);
                // Bug 19627
                if ((variant & EDisplayVariant.eHMITarget) != 0)
                {
                    hmi = true;
                }
                if ((variant & EDisplayVariant.eWeb) != 0)
                {
                    hmi = true;
                }
            }
            // For example, no constraint support with the eWeb flag set makes hmi true, so the
            // else branch reads the view settings. No support and neither flag set forces
            // semi-transparency off in both renderers.
            if (!supportSemiTransparentDrawing && !hmi)
            {
                // The control doesn't support Transparency
                Debug.Assert(_offlineRenderer != null, "_offlineRenderer != null");
                _offlineRenderer.SemiTransparentDrawing = false;
                if (_onlineRenderer != null)
                {
                    _onlineRenderer.SemiTransparentDrawing = false;
                }

            }
            else if (vmo != null)
            {
                // The control supports Transparency
                IVisualManagerViewSettings vvs = vmo.ViewSettings;
                // View settings that do not implement IVisualManagerViewSettings10 leave both
                // renderers unchanged.
                if (vvs is IVisualManagerViewSettings10)
                {
                    IVisualManagerViewSettings10 vs2 = vvs as IVisualManagerViewSettings10;
                    Debug.Assert(_offlineRenderer != null, "_offlineRenderer != null");
                    _offlineRenderer.SemiTransparentDrawing = vs2.SemiTransparentDrawingActive;
                    if (_onlineRenderer != null)
                    {
                        _onlineRenderer.SemiTransparentDrawing = vs2.SemiTransparentDrawingActive;
                    }
                }
            }
        }

        

        /// <summary>
        /// A new web, target or HMI visualization, or a new image pool, can change what the toolbox
        /// offers and what size the target display has. Unlike the modify and remove handlers, this
        /// one does not skip the editor's own object.
        /// </summary>
        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            if (typeof(IWebVisualizationObject).IsAssignableFrom(mos.ObjectType) || 
                typeof(ITargetVisualizationObject).IsAssignableFrom(mos.ObjectType) || 
                typeof(IHMIVisualizationObject).IsAssignableFrom(mos.ObjectType) ||
                typeof(IImagePoolObject).IsAssignableFrom(mos.ObjectType)
                )
            {
                // Bug #19879
                if ( !mos.Name.Equals("__VisualizationStyle"))
                {
                    InvalidateToolBox();
                }

                // The display size and the repaint are refreshed for all four kinds, including the
                // style image pool that is excluded from the toolbox refresh.
                _offlineRenderer.InvalidateTargetDisplaySize();
                Invalidate();
            }
        }

        /// <summary>
        /// Checks the object carried in the event arguments instead of looking up a stub. Unlike
        /// OnObjectAdded, this also reacts to removed IVisualObject instances.
        /// </summary>
        private void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            if (e.MetaObject.ObjectGuid == _objectGuid && e.MetaObject.ProjectHandle == _nProjectHandle)
            {
                // This is already handled by the object itself!
                return;
            }

            if (e.MetaObject.Object is IWebVisualizationObject ||
                e.MetaObject.Object is ITargetVisualizationObject ||
                e.MetaObject.Object is IHMIVisualizationObject ||
                e.MetaObject.Object is IImagePoolObject ||
                e.MetaObject.Object is IVisualObject
                )
            {
                // Any exception from the refresh steps is caught here, so a removal notice never
                // passes an error back to the code that raised it.
                try
                {
                    if (!e.MetaObject.Name.Equals("__VisualizationStyle"))
                    {
                        InvalidateToolBox();
                    }

                    _offlineRenderer.InvalidateTargetDisplaySize();
                    Invalidate();

                }
                catch (Exception)
                {
                }

            }
        }

        /// <summary>
        /// Clearing the cache makes the next EditorContext access build a fresh context with the
        /// current styles. AssignToElementsForReading is called only after the cache has been
        /// cleared.
        /// </summary>
        private void InvalidateEditorContext()
        {
            _editorCtx = null;
            this.AssignToElementsForReading(this.CurrentVisualObject);
        }

        /// <summary>
        /// Built lazily and cached in _editorCtx until InvalidateEditorContext clears it. Any error
        /// text from DeriveStyle is collected in sError but not used.
        /// </summary>
        internal IVisualElemEditiorContext EditorContext
        {
            get
            {
                if (_editorCtx != null)
                {
                    return _editorCtx;
                }

                string sError;
                IStyleUtilities2 sUtils = APEnvironment.CreateStyleUtilities();

                // Comparison mode: when both a diff project handle (not -1) and a diff object GUID
                // are set, styles are derived from that other object. The context still carries
                // this editor's own handle and GUID. If either diff value is unset, the styles
                // come from the editor's own object.
                if (_nProjectHandleForDiff != -1 && _objectGuidForDiff != Guid.Empty)
                {
                    _editorCtx = new VisualElemEditorContext(
                        this.ProjectHandle,
                        this.ObjectGuid,
                        sUtils.DeriveStyle(_nProjectHandleForDiff, _objectGuidForDiff, out sError),
                        _targetConstraints,
                        _hotkeysProvider,
                        this.CurrentHotkeysConfiguration);
                }
                else
                {
                    _editorCtx = new VisualElemEditorContext(
                        this.ProjectHandle,
                        this.ObjectGuid,
                        sUtils.DeriveStyle(this.ProjectHandle, this.ObjectGuid, out sError),
                        _targetConstraints,
                        _hotkeysProvider,
                        this.CurrentHotkeysConfiguration);
                }


                return _editorCtx;
            }
        }

        /// <summary>
        /// The order matters. Element styles are resolved first, then the cached context is dropped
        /// and rebuilt, then the paint cache is cleared, and only then are the property view and
        /// the screen refreshed, so both show the new styles. The assertions require a loaded
        /// object.
        /// </summary>
        private void InvalidateStyles()
        {
            Debug.Assert(this.ProjectHandle >= 0, "ProjectHandle >= 0");
            Debug.Assert(this.ObjectGuid != Guid.Empty, "ObjectGuid != Guid.Empty");

            this.CurrentVisualElemList.Update(VisualUpdateFlags.ResolveStyles);
            this.InvalidateEditorContext();
            _offlineRenderer.InvalidatePaintCacheAndStyles();
            this.UpdatePropertyView();
            this.Invalidate();
        }

        /// <summary>
        /// Removes handler from events in other singletons.
        /// </summary>
        /// <seealso cref="UserControl.OnHandleDestroyed"/>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Removes each handler added in OnHandleCreated. Creating a new delegate for the
            // removal works because delegates with the same target and method compare equal.
            base.OnHandleDestroyed(e);
            APEnvironment.OptionStorage.OptionChanged -= new OptionEventHandler(OnOptionChanged);
            APEnvironment.VisualizationStylesRepository.InstallationChanged -= new EventHandler(OnStylesInstallationChanged);
            APEnvironment.ObjectMgr.ObjectModified -= new ObjectModifiedEventHandler(this.OnObjectModified);
            APEnvironment.ObjectMgr.ObjectAdded -= new ObjectEventHandler(OnObjectAdded);
            APEnvironment.ObjectMgr.ObjectRemoved -= new ObjectRemovedEventHandler(OnObjectRemoved);
            APEnvironment.Engine.Frame.ViewOpened -= new ViewEventHandler(this.OnFrameViewOpened);
            APEnvironment.Engine.Frame.ViewClosed -= new ViewEventHandler(this.OnFrameViewClosed);
            if (APEnvironment.Engine.Frame is IFrame8)
            {
                ((IFrame8)APEnvironment.Engine.Frame).ActiveViewChanged -= new EventHandler(OnFrameActiveViewChanged);
            }
            APEnvironment.OnlineMgr.AfterApplicationDownload -= new AfterApplicationDownloadEventHandler(OnAfterApplicationDownload);
            // Leaving online mode releases the online renderer, its input control and its
            // monitoring timer subscription together with the control's handle.
            ChangeToOfflineMode();

            // The cast holds because OnFrameViewOpened stores only views that implement
            // IPropertyViewEx2.
            if (_propertyView != null)
            {
                ((IPropertyViewEx2)_propertyView).ChangedViewProperties -= new PropertyViewModelEventHandler(this.OnPropertiesChanged);
                _propertyView = null;
            }
            
            // Only the tab-change handler is removed here. The toolbox reference itself is kept.
            if (_toolBoxView != null && _toolBoxView is IToolBoxView2)
            {
                ((IToolBoxView2)_toolBoxView).SelectedTabChanged -= new EventHandler(this.VisualEditor_SelectedTabChanged);
            }
        }

        #region Create Visu Elems with Mouse & Keyboard

        /// <summary>
        /// When focus leaves the editor, an element being drawn with the mouse is reset, and the
        /// editor repaints if the reset reports a change. Nothing is reset while the event queue is
        /// executing.
        /// </summary>
        private void OnLeaveVisualEditor(object sender, EventArgs e)
        {
            if (!_eventQueue.Executing)
            {
                if (_createElemByMouse != null)
                {
                    if (_createElemByMouse.HandleMouseOnCreate(this, MessageType.eReset, 0, 0))
                    {
                        Invalidate();
                    }
                }
            }
        }

        #endregion Create Visu Elems with Mouse & Keyboard

        /// <summary>
        /// False when there is no meta object, when the object no longer exists, or when its
        /// project handle has become invalid (caught as InvalidProjectHandleException).
        /// </summary>
        private bool CanAccessCurrentObject
        {
            get
            {
                try
                {
                    return _metaObject != null && APEnvironment.ObjectMgr.ExistsObject(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
                }
                catch (InvalidProjectHandleException)
                {
                    return false;
                }
            }
        }

        #region IFrame handling

        /// <summary>
        /// The first toolbox view and the first property view to open are kept. Later views of the
        /// same kind are ignored until the kept one closes and resets its field to null.
        /// </summary>
        private void OnFrameViewOpened(object sender, ViewEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");
            if (e.View == null)
                throw new ArgumentException("e.View is null.");

            if (e.View is IToolBoxView)
            {
                if (_toolBoxView == null)
                {
                    _toolBoxView = (IToolBoxView)e.View;
                }
            }
            // The property view is kept the same way; the values changed in it come to OnPropertiesChanged.
            if (e.View is IPropertyViewEx2 && _propertyView == null)
            {
                _propertyView = (IPropertyView)e.View;
                ((IPropertyViewEx2)_propertyView).ChangedViewProperties += new PropertyViewModelEventHandler(this.OnPropertiesChanged);
            }
        }

        /// <summary>
        /// The views are matched by reference. Closing any other view leaves both fields unchanged.
        /// </summary>
        private void OnFrameViewClosed(object sender, ViewEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");
            if (e.View == null)
                throw new ArgumentException("e.View is null.");

            if (e.View == _toolBoxView)
            {
                _toolBoxView = null;
            }
            if (e.View == _propertyView)
            {
                ((IPropertyViewEx2)_propertyView).ChangedViewProperties -= new PropertyViewModelEventHandler(this.OnPropertiesChanged);
                _propertyView = null;
            }
        }


        #endregion

        #endregion

        #region DragDrop handling

        /// <summary>
        /// While online, every drag is refused. Otherwise a toolbox item or any string payload
        /// allows a copy, and for a non-empty string the element under the cursor is selected so
        /// the user can see where the value will go.
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            if (this.IsOnline())
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            string strDataToCheck = StringFromDataObject(e.Data);
            if (this.ToolBoxItemFromDataObject(e.Data) != null || strDataToCheck != null)
            {
                e.Effect = DragDropEffects.Copy;
            }

            if (!String.IsNullOrEmpty(strDataToCheck))
            {
                this.SelectElementDuringDrag(e);
            }
        }

        /// <summary>
        /// Runs the same checks as OnDragEnter on every move, so the effect and the selection
        /// follow the cursor.
        /// </summary>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            if (this.IsOnline())
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            string strDataToCheck = StringFromDataObject(e.Data);
            if (this.ToolBoxItemFromDataObject(e.Data) != null || strDataToCheck != null)
            {
                e.Effect = DragDropEffects.Copy;
            }

            if (!String.IsNullOrEmpty(strDataToCheck))
            {
                this.SelectElementDuringDrag(e);
            }
        }

        /// <summary>
        /// Handles two independent cases: creating an element from a toolbox item, and applying a
        /// string payload. A single drop can go through both.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            if (this.IsOnline())
                return;

            VisualElemToolBoxItem item = this.ToolBoxItemFromDataObject(e.Data) as VisualElemToolBoxItem;

            if (item != null)
            {
                if (this.AddVisualElement(new VisualElementCreatorByToolboxItem(item), null, true))
                {
                    // Returning here skips both the pointer-tool reset and the string handling
                    // below.
                    if (this.GetObjectToModify() == null)
                        return;

                    // gets the element that was created
                    IVisualElem visualElem = (IVisualElem)this.CurrentVisualElemList[this.CurrentVisualElemList.Count - 1];
                    // The new element is taken to be the last one in the current element list.
                    Rectangle rcElemSize = new Rectangle();
                    visualElem.GetRect(ref rcElemSize, true, false);

                    // get the coordinates where the element has to be placed
                    int x = e.X;
                    int y = e.Y;
                    // take the scrolling into account
                    _offlineRenderer.OffsetCoordinates(ref x, ref y,  _fZoomFactor, false);
                    // The drop position is adjusted for scrolling and zoom by OffsetCoordinates
                    // before it is converted to client and canvas coordinates.
                    Point drop = new Point(x, y);

                    // probably the worst case:
                    // Since the element was inserted while drag & drop, it will be inserted at position 0,0
                    // on client and canvas. To put it to its new location, we need to move it 
                    // about elemWidth / 2 and elemHeight / 2 to the right and to bottom, where it was dropped.

                    Point pClient = Control.PointToClient(drop);

                    // convert this to canvasCoordinates
                    Point pCanvas = this.PointToCanvas(pClient); 

                    // now calculate the needed offset
                    int nX = pCanvas.X - (rcElemSize.X + rcElemSize.Width / 2);
                    // Worked example: an element rectangle of X=0, Y=0, width 40 and height 20,
                    // dropped at canvas point (100, 60), gives nX = 100 - (0 + 20) = 80 and nY =
                    // 60 - (0 + 10) = 50. This centres the element on the drop point.
                    int nY = pCanvas.Y - (rcElemSize.Y + rcElemSize.Height / 2);

                    // firts, offset the element to new destination
                    visualElem.Offset(nX, nY);

                    // select the element and focus
                    this.SelectAll(false);
                    // The new element becomes the only selection and is also marked as first
                    // selected when it supports IVisualElem15.
                    visualElem.Selected = true;
                    IVisualElem15 el15 = visualElem as IVisualElem15;
                    if (el15 != null)
                        el15.FirstSelected = true;
                    this.Focus();

                    // group the element if shift was pressed
                    this.GroupOrUngroupIfNecessary(ShiftPressed);

                    this.UpdatePropertyView();
                    this.Invalidate();
                }
                // The toolbox returns to the pointer after every toolbox drop, even if
                // AddVisualElement reported failure.
                this.SelectPointerTool(item);
            }

            string strDataToCheck = StringFromDataObject(e.Data);
            if (!String.IsNullOrEmpty(strDataToCheck))
            {
                IVisualElem[] elements = this.CurrentVisualElemList.SelectedElements;
                // The string is applied only when exactly one element is selected and the drop
                // point lies inside that element's rectangle.
                if (1 == elements.Length)
                {
                    Point p = new Point(e.X, e.Y);
                    Point pClient = Control.PointToClient(p);
                    Point pCanvas = this.PointToCanvas(pClient);
                    Rectangle r = new Rectangle();
                    elements[0].GetRect(ref r, true, false);
                    if (r.Contains(pCanvas))
                    {
                        // ValidateDraggedValue can rewrite strDataToCheck through the ref
                        // parameter. The possibly changed value is what ModifyElement receives.
                        if (DnDManager.Instance.ValidateDraggedValue(e.Data, this._metaObject, ref strDataToCheck))
                        {
                            IUndoableAction action = DnDManager.Instance.ModifyElement(this, elements[0], strDataToCheck);
                            if (action != null)
                            {
                                IUndoableAction[] actions = { action };
                                // The change goes through the undo mechanism as a single action,
                                // so it can be undone in one step.
                                this.PerformUndoActions(actions, true);
                                this.OnVisualElementChanged(elements[0], null);
                                this.UpdatePropertyView();
                                this.Invalidate();
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Online

        /// <summary>
        /// Does nothing while offline. Otherwise it removes the online controls, stops the
        /// monitoring ticks, disposes the input control, unhooks the error event, logs out,
        /// disposes the renderer and clears the online flag, after which IsOnline returns false.
        /// </summary>
        private void ChangeToOfflineMode()
        {
            if (_onlineRenderer != null)
            {
                this.ClearControls();

                // s_scheduler is static and shared, so only this editor's tick handler is detached
                // and other editors keep ticking.
                s_scheduler.DetachFromTimer(OnMonitoringTick);

                if (_onlineRenderer.InputControl != null)
                {
                    _onlineRenderer.InputControl.Hide();
                    _onlineRenderer.InputControl.Dispose();
                    _onlineRenderer.InputControl = null;
                }

                // The error handler is removed before logout and disposal, so no error raised
                // during teardown reaches this editor.
                _onlineRenderer.VisualizationError -= new EventHandler(OnVisuConnectionError);
                _onlineRenderer.LoggedOut();
                _onlineRenderer.Dispose();
                _onlineRenderer = null;

                _onlineStateInfo.Online = false;
                this.Invalidate();
            }
        }

        #endregion

        #region Size

        /// <summary>
        /// Forces the scrollbars to be shown/hidden depending on the size of the fully zoomed
        /// visu diagram field etc.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Every resize repaints. When online, the renderer's special event queue is also told
            // of the new size, after SetFirstInvalidation.
            base.OnSizeChanged(e);

            Invalidate();

            //Fix Bug 339
            if (_onlineRenderer != null)
            {
                SetFirstInvalidation();
                _onlineRenderer.SpecialEventQueue.SizeChanged();
            }
        }



        #endregion

    }




    #endregion
}
