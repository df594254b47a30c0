/*
 * Implements a Windows Forms user control that edits a visual object made of visual elements, here
 * covering setup, in-place text editing, canvas scrolling and zoom, hosted child controls and the
 * zoom menu. Initialize sets the painting styles, zoom presets, coordinate matrices, undo manager
 * and a hidden text box that is reused for every text edit. The zoom factor, the scroll position
 * and the top-left extension of the canvas are shared state: UpdateAutoScroll derives the
 * extension, UpdateMatrices turns scroll, extension and zoom into the matrices between canvas and
 * control, and OpenEdit uses the same values to place the text box over an element. Text edits end
 * through FinishEnterInput or the key handler and are committed by ChangeElementText as an
 * undoable action.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Documents;
using PELTELOR.ElreVia.Core.Settings;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.ControlsContrib.CommandBarsContrib;
using PELTELOR.ElreVia.ControlsContrib.CommandBar;
using PELTELOR.ElreVia.ControlsContrib;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.VisualPaintCommands;
using PELTELOR.ElreVia.ToolBox;
using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.StandardPropertyView;
using PELTELOR.ElreVia.VisualObjectCompilerUtilities;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Target.AP.Visualization;
using PELTELOR.ElreVia.VisualEditorHelpers;
namespace PELTELOR.ElreVia.VisualEditor
{
    // =========================================================================
    /// <summary>
    /// Summary description for VisualEditor.
    /// </summary>
    // =========================================================================
    [TypeGuid("{C37424E6-427E-4ac9-B51F-3F2E74B54CA3}")]
    [AssociatedOnlineHelpTopic("core_Visualization.chm::/_visu_editor.htm")]
    [AssociatedOnlineHelpTopic("core_Visualization.chm::/f_visualization_editor.htm")]
    [AssociatedOnlineHelpTopic("ELREVIA.chm::/core_visualeditor_editor_home.htm")]
    
    public partial class VisualEditor : UserControl, IVisualEditor3, IHasTagToolBoxItems, IGenericInterfaceExtensionProvider, IKeyHandlingView, IVisualElemListProvider, IPropertyViewModelProvider4, IHasOnlineMode2, IHasAssociatedOnlineHelpTopic2, INotifyOnVisibilityChanged
	{
        /// <summary>
        /// Member identifiers passed to GetVisualElemMember; OpenEdit reads the font and both text
        /// alignments of the edited element through these three keys.
        /// </summary>
        public const string FONT = "m_pStaticTextProperties..Font";
		public const string HORIZONTAL_ALIGNMENT = "m_pStaticTextProperties..HorizontalAlignment";
		public const string VERTICAL_ALIGNMENT = "m_pStaticTextProperties..VerticalAlignment";
		public const string ISOTROPIC_TYPE = "m_nIsotropicType";
        //Größere Werte werden bei Live-Monitoring nicht verwendet.
        //Umso kleienr der Wert, desto schneller wird monitoriert (abhängig vom Compilerstatus)                                       
        public const int MONITORING_UPDATE_TIME_MS = 200;
        /// <summary>
        /// Limits how far the canvas may reach into negative coordinates; UpdateAutoScroll
        /// multiplies it by the zoom factor, so at zoom 0.5 an element at X = -4000 is clamped to
        /// -2500 and the width is cut by 1500.
        /// </summary>
        public const int SCREEN_LIMIT = 5000;
        //The size to draw on the mosue pointer when dragging an element do not change it
        private const int DRAGGING_SYMBOL_WIDTH_AND_HIGHT = 17;
        //Offset of the dragging symbol to the mouse pointer: use this value to get a better overview during dragging
        //do not change it this is only for visual issues
        private const int DRAGGING_SYMBOL_OFFSET_X = 10;
        private const int DRAGGING_SYMBOL_OFFSET_Y = -8;
        /// <summary>
        /// Align horizontal left
        /// </summary>
		public const int IDM_EXTRASALIGNLEFT = 0;
        /// <summary>
        /// Align horizontal right
        /// </summary>
        public const int IDM_EXTRASALIGNRIGHT = 1;
        /// <summary>
        /// Align vertical top
        /// </summary>
        public const int IDM_EXTRASALIGNTOP = 2;
        /// <summary>
        /// Align vertical bottom
        /// </summary>
        public const int IDM_EXTRASALIGNBOTTOM = 3;
        /// <summary>
        /// Align horizontal center
        /// </summary>
        public const int IDM_EXTRASALIGNHCENTER = 4;
        /// <summary>
        /// Align vertical center
        /// </summary>
        public const int IDM_EXTRASALIGNVCENTER = 5;
		
		#region private-Members
		private IPropertyView _propertyView = null;
        private IToolBoxView _toolBoxView = null;
        private ToolboxItems _toolBoxItems = null;
		private OnlineRenderer _onlineRenderer = null;
		private CreateElementByMouse _createElemByMouse = null;
		private IVisualElem _veEdit; //version of the Visual Element while inputting a String
		private IVisualElem _veModify;
		private Hashtable _htAvailableTargetVisualElements = new Hashtable();
		private Hashtable _htAdditionalAvailableTargetVisualElements = new Hashtable();
		private Hashtable _htNotAvailableTargetVisualElements = new Hashtable();
		private Hashtable _htInverseAvailableTargetVisualElements = new Hashtable();
		private bool _bFirstInvalidation = true;
	    
		/// <summary>
		/// Used by OpenEdit to shift the edited element's rectangle to its drawn position for the
		/// current zoom and online state.
		/// </summary>
		private OfflineRenderer _offlineRenderer = new OfflineRenderer();

        /// <summary>
        /// Project handle and object GUID identify the edited object; together with the online
        /// state they decide Equals and GetHashCode.
        /// </summary>
        private int _nProjectHandle = 0;
        private Guid _objectGuid = Guid.Empty;
        private IMetaObject _metaObject = null;
        private IVisualObject _objectCopy = null;

        private bool _bDuringSave = false;
        private int _nModifyPoint = 0;
        private Point _pElemPoint;
        private Guid[] _lastPropertyViewSelectedIds = null;
        private uint _lastAutoScrollTime;
        private VisualEditor.OnlineStateHelper _onlineStateInfo = null;
        private bool _bLogoutOnNextMonitoringTick = false;
        private uint _lLogoutOnNextMonitoringTickStartTime = 0;
        private OnlineState _onlineState;
		/// <summary>
		/// The single text box for in-place text entry, created hidden in Initialize; while it is
		/// visible an edit is in progress, and OpenEdit refuses to start another.
		/// </summary>
		private TextBox m_tbEdit;
        private bool _bDuringReload = false;
        private int _nProjectHandleForDiff = -1;
        private Guid _objectGuidForDiff = Guid.Empty;
        private DragInformation _dragInfo = new DragInformation();						
        private string _stMousePosition = string.Empty;		
		private IUndoManager _undoMgr = null;
        private VisualEditorEventQueue _eventQueue = new VisualEditorEventQueue();
        private Object _eventLock = new Object();
        private ZoomControl _zoomControl;
        private CommandBarContextMenu _zoomContextMenu = new CommandBarContextMenu();
        /// <summary>
        /// Scale between canvas pixels and control pixels, 1.0 meaning 100 percent; it feeds the
        /// matrices, the scroll size, the edit box font and hosted control bounds.
        /// </summary>
        private float _fZoomFactor = 1.0f;
        private Size _canvasSize; 
        private TextBox m_tbLastOnlineEdit;
        private bool _bZoomFactorChanged = false;
        /// <summary>
        /// How far the canvas reaches into negative coordinates, set by UpdateAutoScroll to minus
        /// the left and top of the surrounding rectangle; it is added to every translation from
        /// canvas to control.
        /// </summary>
        private Size _sizeExtensionTopLeft;        
        /// <summary>
        /// Keys are hosted child controls; the value stays null until SetBoundsOfControl stores the
        /// unscaled canvas rectangle.
        /// </summary>
        private Hashtable _htCurrentOpenControls = new Hashtable();
        /// <summary>
        /// Subset of hosted controls that were added as browser controls, each with the value
        /// false.
        /// </summary>
        private Dictionary<Control, bool> _currentOpenBrowserControls = new Dictionary<Control, bool>();
        /// <summary>
        /// Last AutoScrollPosition seen by UpdateMatrices, used to detect scrolling and saved when
        /// a text edit starts or ends.
        /// </summary>
        private Point _ptOldAutoScrollPosition;        
        /// <summary>
        /// Scroll position that UpdateMatrices forces back while the flag below is set; OpenEdit
        /// and FinishInput set the flag, WndProc clears it on a user scroll.
        /// </summary>
        private Point _ptInputControlScrollPosition = new Point();
        private bool _bUseInputControlScrollPosition = false;
        /// <summary>
        /// Kept as exact inverses of each other; both are rebuilt together in UpdateMatrices.
        /// </summary>
        private Matrix _controlToCanvas = new Matrix();
        private Matrix _canvasToControl = new Matrix();        
        private bool _bUseNonCompactElementId = false;
        private int _nNextElementId = 0;
        private bool _bInAddVisualElement = false;
        private int _iLastMouseX = 0;
        private int _iLastMouseY = 0;
        private NotInstalledElementsReporting _missingElementsReporting = new NotInstalledElementsReporting();
        private List<string> _lstCategories = new List<string>();
        private IGenericInterfaceExtensionProvider _baseGenericInterfaceExtensionProvider = null;
        private bool _bPreventUpdateDuringMouseEvents = false;
        /// <summary>
        /// Filled in Initialize from largest to smallest factor; the keys are the menu texts, and
        /// InitZoomContextMenu walks the entries in that order.
        /// </summary>
        private readonly Dictionary<string, float> DefaultZoomValues = new Dictionary<string, float>();
        private VisualObjectAccess _objectAccess = null;
        private IAvailableHotkeysProvider _hotkeysProvider = null;
        private IAvailableTargetConstraintsProvider _targetConstraintsProvider = null;
        private IVisualElemTargetConstraint[] _targetConstraints = null;
        private VisualElemEditorContext _editorCtx = null;
        private Guid _gdApplicationForTrendRecording;
        private IVisualInformationService2 _visualInformationService2 = null;
        private CompoundVisualEditor _compoundEditor = null;
        private static bool? s_bAsyncEventOnlineHandling = null;
        private volatile int _omitPainting = 0;
        private System.ComponentModel.Container components = null;
        private bool _duringSelectOnlineState = false;
        private VisualEditor.VisibilityInfoForOnlineHandling _onlineVisiblityInfo = null;
        private object _lastPositionInfo = null;
        #endregion

//--------------------------------------------------------------------------------------------------------
// Konstruktion
//--------------------------------------------------------------------------------------------------------
        #region Constructors
        /// <summary>
        /// used internaly
        /// </summary>
        /// <param name="compoundEditor"></param>
        public VisualEditor(CompoundVisualEditor compoundEditor)
        {
            // The compound editor is stored before Initialize runs, so it is already set during
            // initialization.
            _compoundEditor = compoundEditor;
            Initialize();
        }
		public VisualEditor()
		{
            Initialize();
		}

        internal ZoomControl ZoomControl
        {
            get { return _zoomControl; }
            set { _zoomControl = value; }
        }

        /// <summary>
        /// Walks all child controls depth first and calls BeforeClose on each that implements
        /// INotifyBeforeClose; a parent is notified before its own children.
        /// </summary>
        internal void BeforeClose()
        {
            foreach (Control control in this.Controls)
            {
                TraverseChildControlsBeforeClose(control);
            }
        }
        private void TraverseChildControlsBeforeClose(Control control)
        {
            INotifyBeforeClose nbc = control as INotifyBeforeClose;
            if(nbc != null)
            {
                nbc.BeforeClose();
            }
            foreach (Control childControl in control.Controls)
            {
                TraverseChildControlsBeforeClose(childControl); // Recursive call
            }
        }
        private ITableElementDataArrayUpdater _tableElementDataArrayUpdater;
        /// <summary>
        /// Created on first access and cached, so every later call returns the same updater.
        /// </summary>
        private ITableElementDataArrayUpdater TableElementDataArrayUpdater
        {
            get
            {
                if (_tableElementDataArrayUpdater == null)
                {
                    _tableElementDataArrayUpdater = APEnvironment.CreateTwoDimensionalArrayComplexPropertyChangeListener();
                }
                return _tableElementDataArrayUpdater;
            }
        }

        private void AssureCorrectRepositoryVersion()
        {
            try
            {
                Type t = APEnvironment.GeneratedAssemblyBasedOfflinePainterTypeOrNull;
                // Generate an exception if Visu Element Repository is too old
                if (t != null && t.Assembly.GetName().Version < new Version(3, 0, 8, 0))
                    throw new InvalidOperationException(string.Format(PELTELOR.ElreVia.VisualEditor.Strings.InvalidVisuElemReposVersion_Pattern, "3.0.8.0"));
            }
            catch (MissingVersionConstraintException)
            { }
            catch (TypeNotFoundException)
            { }
        }

        /// <summary>
        /// Runs the version check first, so a failing check throws before any controls are built;
        /// the matrices are computed before UpdateAutoScroll, at zoom 1 and with a zero extension.
        /// </summary>
        private void Initialize()
        {
            AssureCorrectRepositoryVersion();
			InitializeComponent();
            _penSelectionWhite.DashStyle = DashStyle.Dot;
			this.BackColor = Color.White;
			// With UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer the control draws
			// everything itself in one buffered paint pass, without a separate background erase.
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            // The keys double as context menu texts; OnDefaultZoomClick maps a clicked text back
            // to its factor through this table.
            DefaultZoomValues.Add("400%", 4.0f);
            DefaultZoomValues.Add("200%", 2.0f);
            DefaultZoomValues.Add("150%", 1.5f);
            DefaultZoomValues.Add("100%", 1.0f);
            DefaultZoomValues.Add("50%", 0.5f);
            DefaultZoomValues.Add("25%", 0.25f);
            bool bHasScrolled;
            // The scroll result is discarded here because nothing is drawn yet.
            UpdateMatrices(out bHasScrolled);
            // An empty rectangle means no visible-area hint, so the canvas receives the default
            // minimum size.
            UpdateAutoScroll(Rectangle.Empty);
            _undoMgr = APEnvironment.CreateUndoMgr();
			this.Leave += new System.EventHandler(OnLeaveVisualEditor);

            _baseGenericInterfaceExtensionProvider = APEnvironment.TryCreateGenericInterfaceExtensionProviderImpl();
			// The text box starts hidden and is shown only by OpenEdit.
			m_tbEdit = new TextBox();
			m_tbEdit.Visible = false;
			this.Controls.Add(m_tbEdit);

            _visualInformationService2 = APEnvironment.CreateVisualizationInformationService();
            _onlineVisiblityInfo = new VisibilityInfoForOnlineHandling(this);
            _onlineStateInfo = new OnlineStateHelper(this);
        }
        #endregion
        #region Undo
        internal IUndoManager UndoManager
        {
            get { return _undoMgr; }
        }
        #endregion
        
        #region internal members

        /// <summary>
        /// Removes from every element that implements IVisualElem5 the members the target visu
        /// light reports as unsupported; nothing happens without an object to modify, and without a
        /// meta object the target visu light is used uninitialized.
        /// </summary>
        public void RemoveNotSupportedTargetVisuLightProperties()
        {
            if (GetObjectToModify() == null)
            {
                return;
            }
            ITargetVisuLight targetAvailableVisu = APEnvironment.CreateTargetVisuLight();
            if (_metaObject != null)
            {
                targetAvailableVisu.Initialize(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
            }

            IVisualElemList veList = this.CurrentVisualElemList;
            for (int i = 0; i < veList.Count; i++)
            {
                IVisualElem ve = veList.GetVisualElem(i);
                if (ve is IVisualElem5)
                {
                    IVisualElemMemberList memberList = ((IVisualElem5)ve).MemberList;
                    for (int j = 0; j < memberList.Count; j++)
                    {
                        IVisualElemMember member = memberList[j];
                        if (!targetAvailableVisu.IsSupportedElementMember(ve, member.Id, false))
                        {
                            memberList.Remove(member);
                            // Removal shifts later members down by one, so the index steps back to
                            // avoid skipping one; with members A, B, C and B removed at j = 1, j
                            // returns to 1 and C is checked next.
                            j--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites all four fields of the caller's rectangle in place through the ref parameter.
        /// </summary>
        public static void SetRect(ref Rectangle rect, int x, int y, int width, int height)
        {
            rect.X = x;
            rect.Y = y;
            rect.Width = width;
            rect.Height = height;
        }
        #endregion

        /// <summary>
        /// Two editors are equal when they show the same project handle, object GUID and online
        /// state; GetHashCode XORs the same three values, so equal editors hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            VisualEditor other = obj as VisualEditor;
            return other != null && _nProjectHandle == other._nProjectHandle && _objectGuid == other._objectGuid && _onlineState.Equals(other._onlineState);
        }

        public override int GetHashCode()
        {
            return _nProjectHandle.GetHashCode() ^ _objectGuid.GetHashCode() ^ _onlineState.GetHashCode();
        }

        public IVisualObjectManager ObjectManager
        {
            get { return VisualObjectManager.Singleton; }
        }

		#region private methods
		/// <summary>
		/// Commits any pending text, closes the edit box and always reports success.
		/// </summary>
		private bool CloseEdit()
		{
			FinishEnterInput();
			return true;
		}
        /// <summary>
        /// A scroll bar or wheel message means the user is scrolling, so UpdateMatrices stops
        /// forcing the saved text box scroll position back.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_VSCROLL || m.Msg == WM_HSCROLL || m.Msg == WM_MOUSEWHEEL)
            {
                _bUseInputControlScrollPosition = false;
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Win32 message numbers for vertical scroll, horizontal scroll and mouse wheel.
        /// </summary>
        private const int WM_VSCROLL = 0x0115;
        private const int WM_HSCROLL = 0x0114;
        private const int WM_MOUSEWHEEL = 0x020A;
 

        /// <summary>
        /// Shows the text box over the element in _veEdit and returns true; returns false without
        /// an element or text box, or when an edit is already open.
        /// </summary>
        private bool OpenEdit()
        {
            if (m_tbEdit == null || _veEdit == null)
                return false;

            if (m_tbEdit.Visible)
                return false;

            // The current scroll is kept so that layout passes while the box is open do not move
            // the canvas under it.
            this._ptInputControlScrollPosition = this._ptOldAutoScrollPosition;
            this._bUseInputControlScrollPosition = true;

            //calc new size and location of text box
            SuspendLayout();
            Rectangle rcEditesElem = new Rectangle(); //the size and location of the Visual Element which is to be input
            // Elements implementing IVisualElem13 use the overload with a third flag; all others
            // use the two-flag GetRect.
            if (_veEdit is IVisualElem13)
            {
                ((IVisualElem13)_veEdit).GetRect(ref rcEditesElem, true, true, true);
            }
            else
            {
                _veEdit.GetRect(ref rcEditesElem, true, true);
            }
            //translate to actual position
            if (_offlineRenderer != null)
            {
                _offlineRenderer.OffsetRect(ref rcEditesElem, _fZoomFactor, IsOnline());
            }

            //get existing properties from Visual Element
            IVisualElemMember veMemberFont = _veEdit.GetVisualElemMember(VisualEditor.FONT);
            IVisualElemMember veMemberHAlign = _veEdit.GetVisualElemMember(VisualEditor.HORIZONTAL_ALIGNMENT);
            IVisualElemMember veMemberVAlign = _veEdit.GetVisualElemMember(VisualEditor.VERTICAL_ALIGNMENT);

            //get font height in pixels (convert from pt-value):
            int nFontSizePx = 14;
            if (veMemberFont != null)
            {
                try
                {
                    ArrayList arrVal = (ArrayList)veMemberFont.Value;
                    if (arrVal != null)
                    {
                        // The font member value is an ArrayList: either its first entry is a font
                        // description, or the size is parsed from the text of its second entry.
                        if (arrVal.Count > 0 && arrVal[0] is IFontDescription)
                        {
                            // when Style-Font: check, if they differ and get nFontSize from Style
                            INamedFontDescription namedFont = arrVal[0] as INamedFontDescription;
                            IVisualizationStyleEntry style;
                            // For a named style font the size comes from the active style when it
                            // holds a font entry with that identifier, otherwise from the named
                            // font itself.
                            if(namedFont != null && EditorContext.CurrentlyActiveStyle != null)
                            {                            
                                if (EditorContext.CurrentlyActiveStyle.TryGetEntry(namedFont.Identifier, out style) &&
                                    style.Type == VisualizationStyleEntryType.Font)
                                {
                                    nFontSizePx = ((IVisualizationStyleFont)style.Value).Size;
                                }
                                else
                                {
                                    nFontSizePx = ((IFontDescription)namedFont).Size;
                                }
                            }
                            else
                            {
                                nFontSizePx = ((IFontDescription)arrVal[0]).Size;
                            }
                        }
                        else
                        {
                            nFontSizePx = int.Parse(arrVal[1].ToString());
                        }
                    }
                }
                catch
                { }
            }
            // The single-line height is kept for the text box font, while nFontSizePx grows to the
            // height of all lines; 14 pixels and text "a\nb\nc" give 42.
            int nFontSizeCanvasPx = nFontSizePx;

            //set the new size
            string [] arrLines = _veEdit.Text.Split(new char[]{'\n'});
            nFontSizePx *= arrLines.Length;

            //set the new location
            string stVAlignment = "VCENTER";

            if (veMemberVAlign != null)
            {
                stVAlignment = veMemberVAlign.Value.ToString();
            }

            // The text box is made 1.25 times as tall as the text.
            double nTextOffsetFactor = 1.25;            

            //calc offset from rcEditesElem depending on alignment
            int nOffsetForMultilineString = (int)(nFontSizePx * nTextOffsetFactor - nFontSizePx) / 2;
            rcEditesElem.X += 1;
            int nTop = rcEditesElem.Top;

            // Compared case-insensitively: BOTTOM places the text one pixel above the element
            // bottom, VCENTER centers it, and any other value puts it one pixel below the top with
            // no multiline shift.
            if (String.Compare(stVAlignment, "BOTTOM", true) == 0)
            {
                nTop = rcEditesElem.Top + rcEditesElem.Height - nFontSizePx - 1; /* Offset-Normen: Eigenschaftsfenster #13298*/
            }
            else if (String.Compare(stVAlignment, "VCENTER", true) == 0)
            {
                nTop = rcEditesElem.Top + (rcEditesElem.Height - nFontSizePx) / 2;
            }
            else
            {
                nTop = rcEditesElem.Top + 1;
                nOffsetForMultilineString = 0;
            }
            rcEditesElem.Y = nTop;
            rcEditesElem.Width -= 2; /* Offset-Normen: Eigenschaftsfenster #13298*/
            // The box height is the text height plus 5 pixels before the 1.25 factor applied
            // later.
            rcEditesElem.Height = nFontSizePx + 5; /* Offset-Normen: Eigenschaftsfenster #13298*/
            
            //set alignment to textbox            
            m_tbEdit.TextAlign = HorizontalAlignment.Center;
            if (veMemberHAlign != null)
            {
                if (veMemberHAlign.Value.Equals("LEFT"))
                {
                    m_tbEdit.TextAlign = HorizontalAlignment.Left;
                }
                else if (veMemberHAlign.Value.Equals("RIGHT"))
                {
                    m_tbEdit.TextAlign = HorizontalAlignment.Right;
                }
            }
            
            m_tbEdit.Multiline = true;

            m_tbEdit.Height = nFontSizePx;
            // At zoom other than 1 the font and rectangle are scaled; pixels convert to points by
            // 72 / 96, so 14 pixels at zoom 2 give a 21 point font.
            if (_fZoomFactor != 1.0)
            {
                // set new font
                m_tbEdit.Font = new Font("Arial", _fZoomFactor * nFontSizeCanvasPx * 72 / 96.0f); // TextBox-Font in Point specification
                // set new size and location
                rcEditesElem.X      = (int)(rcEditesElem.X      * _fZoomFactor);
                rcEditesElem.Y      = (int)(rcEditesElem.Y      * _fZoomFactor);
                rcEditesElem.Width  = (int)(rcEditesElem.Width  * _fZoomFactor);
                rcEditesElem.Height = (int)(rcEditesElem.Height * _fZoomFactor);
            }
            else
            {
                m_tbEdit.Font = new Font("Arial", (float)(nFontSizeCanvasPx * 72 / 96)); // TextBox-Font in Point specification
            }

            // AutoScrollPosition reads back negative but is set with positive values, hence the
            // sign flip when restoring the saved position.
            AutoScrollPosition = new Point(_ptInputControlScrollPosition.X * -1, _ptInputControlScrollPosition.Y * -1);

            // special treatment for rotated boxes
            IVisualElemTransformation veTransformation = _veEdit as IVisualElem20 == null ? null : ((IVisualElem20)_veEdit).Transformation;
            // For a rotated element the box is placed around the rotated center instead of at the
            // unrotated top-left corner.
            if(veTransformation != null && veTransformation.IsRotation) 
            {   
                m_tbEdit.Location = CalculateRotatedEditRectLocation(rcEditesElem, veTransformation, -nOffsetForMultilineString);
            }
            else
            {
                // Position is the element position plus the saved, negative scroll and the canvas
                // extension, raised by the multiline shift.
                m_tbEdit.Location = new Point(rcEditesElem.Location.X + _ptInputControlScrollPosition.X + _sizeExtensionTopLeft.Width, 
                                              rcEditesElem.Location.Y + _ptInputControlScrollPosition.Y - nOffsetForMultilineString + _sizeExtensionTopLeft.Height);
            }

            m_tbEdit.Size = rcEditesElem.Size; 
            // The 1.25 factor is applied after Size is assigned so it scales the final height.
            m_tbEdit.Height = (int)(m_tbEdit.Height * nTextOffsetFactor);
            // The handler is attached on every open and detached in FinishInput, so each open and
            // close pair leaves no subscription behind.
            m_tbEdit.KeyPress += new KeyPressEventHandler(OnKeyPressed);
			m_tbEdit.Tag = this;
			m_tbEdit.Text = _veEdit.Text;
			m_tbEdit.SelectAll();
            // Scrolling is switched off while the box is open so the canvas cannot scroll away
            // from it; FinishInput turns it back on.
            AutoScroll = false;

			//show text box to the user
            m_tbEdit.Visible = true;
			m_tbEdit.Focus();
            ResumeLayout(false);
            m_tbEdit.Invalidate();
			return true;
		}

        /// <summary>
        /// Rotates the rectangle's center and returns the top-left corner of an unrotated box of
        /// the same size around it; a 40 x 20 box at (100, 50) rotates about (120, 60), then
        /// scroll, extension and the vertical offset are added.
        /// </summary>
        private Point CalculateRotatedEditRectLocation(Rectangle editRect, IVisualElemTransformation veTransformation, int yOffset)
        {
            Point rotationMid = editRect.Location + new Size(editRect.Width / 2, editRect.Height / 2);
            veTransformation.RotatePoint(ref rotationMid);
            Point[] topLeftRotated = new Point[1] { rotationMid - new Size(editRect.Width / 2, editRect.Height / 2) };
            return topLeftRotated[0] + (Size)_ptInputControlScrollPosition + _sizeExtensionTopLeft + new Size(0, yOffset);
        }

        /// <summary>
        /// Does nothing without an object to modify; otherwise the text change runs as an undoable
        /// action, the element is looked up again by its id and reported as changed, and the
        /// property view and canvas are refreshed.
        /// </summary>
        private void ChangeElementText(int nElemId, string stOldText, string stNewText)
        {
            if (GetObjectToModify() == null)
            {
                return;
            }

            ModifyVisualElemTextAction action = new ModifyVisualElemTextAction(this, nElemId, stOldText, stNewText);
            this.PerformUndoActions(new IUndoableAction[] { action }, true);

            IVisualElem veModifiedText = FindElementById(nElemId);
            OnVisualElementChanged(veModifiedText, null);
            UpdatePropertyView();
            this.Invalidate();
        }


        /// <summary>
        /// Return or Escape ends the edit, but only when the sender is a text box and the element
        /// implements IVisualElem6; Return commits changed text, Escape discards it, and the key is
        /// marked handled in both cases.
        /// </summary>
        private void OnKeyPressed(object sender, KeyPressEventArgs e)
        {
            if (IsFinishInputKey(e.KeyChar))
            {
				if ((sender is TextBox) && (_veEdit is IVisualElem6))
                {
                    if (IsReturn(e.KeyChar))
                    {
                        //modify visual element
                        TextBox tb = (TextBox)sender;
                        if (!_veEdit.Text.Equals(tb.Text))
                        {
                            ChangeElementText(((IVisualElem6)_veEdit).Id, _veEdit.Text, tb.Text);
                        }
                    }
                    FinishInput();
                    e.Handled = true;
                }
			}
		}

        /// <summary>
        /// Commits the box text like Return would when the box is open and the text differs from
        /// the element, then closes the box; when no box is open only FinishInput runs, which then
        /// does nothing.
        /// </summary>
        private void FinishEnterInput()
        {
            if (m_tbEdit != null && m_tbEdit.Visible)
            {
                if (_veEdit != null && _veEdit is IVisualElem6 && !_veEdit.Text.Equals(m_tbEdit.Text))
                {
                    ChangeElementText(((IVisualElem6)_veEdit).Id, _veEdit.Text, m_tbEdit.Text);
                }
            }
            FinishInput();
        }

		/// <summary>
		/// Does nothing when the box is hidden; otherwise it saves the scroll, detaches the key
		/// handler, hides the box, returns focus to the editor and keeps forcing the saved scroll
		/// so hiding the box does not make the canvas jump.
		/// </summary>
		private void FinishInput()
		{
            if (m_tbEdit != null && m_tbEdit.Visible)
            {
                _ptInputControlScrollPosition = this._ptOldAutoScrollPosition;
                m_tbEdit.KeyPress -= new KeyPressEventHandler(OnKeyPressed);
                m_tbEdit.Hide();
                m_tbEdit.Visible = false;
                _bUseInputControlScrollPosition = true;
                Focus();
                this.AutoScroll = true;
            }
		}

		private bool IsFinishInputKey(char c)
		{
			return IsEscape(c) || IsReturn(c);
		}

		private bool IsReturn(char c)
		{
			return c == '\r';
		}

		private bool IsEscape(char c)
		{
			// 27 is the ASCII escape character.
			return c == 27;
		}

		#endregion //private methods

		#region public methods


		#region IProperty

		#region Properties
		public string MousePositionString
		{
			get	{ return _stMousePosition; }
		}

        public override Point AutoScrollOffset
        {
            get
            {
                return base.AutoScrollOffset;
            }
            set
            {
                base.AutoScrollOffset = value;
            }
        }

        /// <summary>
        /// Canvas to control translates by scroll plus extension after scaling by zoom, since Scale
        /// prepends by default; at zoom 2, scroll (-100, 0) and extension (50, 0), canvas x = 10
        /// maps to 20 - 100 + 50 = -30, and the inverse maps back.
        /// </summary>
        private void UpdateMatrices(out bool bHasScrolled)
        {
            if (this._bUseInputControlScrollPosition)
            {
                this.AutoScrollPosition = new Point(_ptInputControlScrollPosition.X * -1, _ptInputControlScrollPosition.Y * -1);
            }
        
            bHasScrolled = this.AutoScrollPosition != _ptOldAutoScrollPosition;
            _ptOldAutoScrollPosition = this.AutoScrollPosition;

            _canvasToControl.Reset();
            _canvasToControl.Translate(this.AutoScrollPosition.X + _sizeExtensionTopLeft.Width, this.AutoScrollPosition.Y + _sizeExtensionTopLeft.Height);
            _canvasToControl.Scale(_fZoomFactor, _fZoomFactor);
            _controlToCanvas = _canvasToControl.Clone();
            _controlToCanvas.Invert();
        }


        /// <summary>
        /// Starts from a 1 x 1 rectangle at the origin, so the result always contains the origin
        /// and is never empty, even without elements.
        /// </summary>
        private void GetSurroundingRect(ref Rectangle rect)
        {
            int i = 0;
            Rectangle bl = Rectangle.Empty;
            rect = Rectangle.Empty;
            rect.Width = 1;
            rect.Height = 1;
            for (i = 0; i < this.CurrentVisualElemList.Count; i++)
            {
                this.CurrentVisualElemList.GetVisualElem(i).GetRect(ref bl, true, true);
                rect = Rectangle.Union(rect, bl);
            }
        }

        /// <summary>
        /// Sizes the scrollable area from the union of all elements, clamped by the screen limit,
        /// and records the negative reach as the canvas extension; a non-empty optCurrentlyVisible
        /// that overlaps the elements keeps at least that area reachable.
        /// </summary>
        private void UpdateAutoScroll(System.Drawing.Rectangle optCurrentlyVisible)
        {
            Rectangle 		rc = Rectangle.Empty;
	
			// Groesste Abmessungen im sichtbaren Canvas ermitteln
			// ===================================================
			if ((this._metaObject != null) && (this.CurrentVisualElemList != null))
			{
				this.GetSurroundingRect(ref rc);
			}

            // Online the canvas starts at the origin; the rectangle (20, 30, 100, 50) becomes (0,
            // 0, 120, 80).
            if(_onlineRenderer != null && _onlineRenderer.Online)
            {
                rc.Width  += rc.X;
                rc.Height += rc.Y;
                rc.X = 0;
                rc.Y = 0;
            }

            int scrLimit = (int)(SCREEN_LIMIT * _fZoomFactor);
			if (rc.X < -scrLimit)
			{
				rc.Width -= -scrLimit - rc.X;
                rc.X = -scrLimit;
			}
			if (rc.Y < -scrLimit)
			{
				rc.Height -= -scrLimit - rc.Y;
                rc.Y = -scrLimit;
			}
            // Offline the rectangle contains the origin, so X and Y are zero or negative and the
            // extension is zero or positive.
            _sizeExtensionTopLeft.Width  =  -rc.X;
            _sizeExtensionTopLeft.Height =  -rc.Y;


            Rectangle sibsideRect = Rectangle.Empty;
            // When the hint overlaps the elements the canvas reaches at least the hint's right and
            // bottom; otherwise it is at least 1600 x 1200 scaled by zoom.
            if (optCurrentlyVisible != Rectangle.Empty)
            {
                sibsideRect = Rectangle.Intersect(rc, optCurrentlyVisible);
            }

            if (sibsideRect != Rectangle.Empty)
            {
                _canvasSize.Width  = Math.Max(optCurrentlyVisible.Right,  rc.Width);
                _canvasSize.Height = Math.Max(optCurrentlyVisible.Bottom, rc.Height);
            }
            else
            {
                _canvasSize.Width  = Math.Max((int)(1600 * _fZoomFactor), rc.Width);
                _canvasSize.Height = Math.Max((int)(1200 * _fZoomFactor), rc.Height);
            }
            int nCsWidth  = _canvasSize.Width;
            int nCsHeight = _canvasSize.Height;

            // Online the scroll area is capped at the visual object's own size.
            if(_onlineRenderer != null && _onlineRenderer.Online)
            {
                if(nCsWidth  > this.CurrentVisualObject.Size.Width)
                {
                    nCsWidth = this.CurrentVisualObject.Size.Width;
                }
                if(nCsHeight > this.CurrentVisualObject.Size.Height)
                {
                    nCsHeight = this.CurrentVisualObject.Size.Height;
                }
            }
            // The stored canvas size gains 32 pixels of margin, while AutoScrollMinSize uses the
            // possibly capped size times zoom, rounded up.
            _canvasSize += new Size(32, 32);
			this.AutoScrollMinSize = new Size((int)Math.Ceiling(nCsWidth  * _fZoomFactor), 
                                             (int)Math.Ceiling(nCsHeight * _fZoomFactor));
        }

        /// <summary>
        /// Size of the canvas. This is what you want to see to the client plus a safety distance on each side (2 x 16 Pixels)
        /// to access elements beyond the client limits
        /// </summary>
        public Size CanvasSize
        {
            get
            {
                return _canvasSize;
            }
        }
        #endregion Properties

        /// <summary>
        /// Registers a control once and adds it as a child; duplicates are ignored, and a control
        /// named "Shell.Explorer.2" is also tracked as a browser control.
        /// </summary>
        public void AddControl(Control control, string stControlName)
        {
            if (!_htCurrentOpenControls.Contains(control))
            {
                _htCurrentOpenControls.Add(control, null);
                this.Controls.Add(control);

                if (stControlName == "Shell.Explorer.2")
                {
                    _currentOpenBrowserControls.Add(control, false);
                }
            }
        }
        
        /// <summary>
        /// The browser entry is removed even when the control is not in the main table.
        /// </summary>
        public void RemoveControl(Control control)
        {
            if (_htCurrentOpenControls.Contains(control))
            {
                _htCurrentOpenControls.Remove(control);
                this.Controls.Remove(control);
            }
            bool bDummy;
            if(_currentOpenBrowserControls.TryGetValue(control, out bDummy))
            {
                _currentOpenBrowserControls.Remove(control);
            }
        }
        
        /// <summary>
        /// Only controls that are still children are removed from Controls before both tables are
        /// emptied.
        /// </summary>
        public void ClearControls()
        {
            foreach (Control control in _htCurrentOpenControls.Keys)
            {
                if (this.Controls.Contains(control))
                {
                    this.Controls.Remove(control);
                }
            }
            _htCurrentOpenControls.Clear();
            _currentOpenBrowserControls.Clear();
        }

        /// <summary>
        /// Ignored for unregistered controls; stores the unscaled bounds and places the control
        /// scaled by zoom, so x = 100 at zoom 1.5 lands at 150.
        /// </summary>
        public void SetBoundsOfControl(Control control, int x, int y, int width, int height)
        {
            if (_htCurrentOpenControls.Contains(control))
            {
                _htCurrentOpenControls[control] = new Rectangle(x, y, width, height);
                control.Location = new Point((int)(x * _fZoomFactor), (int)(y * _fZoomFactor));
                control.Size = new Size((int)(width * _fZoomFactor), (int)(height * _fZoomFactor));
            }
        }
		#endregion
        #endregion
        /// <summary>
        /// Rebuilds the zoom menu from the presets; a custom factor, rounded to two places, is
        /// checked in place of a matching preset, or inserted before the first smaller preset; 0.75
        /// goes before "50%", and its text comes from ZoomFactor.
        /// </summary>
        private void InitZoomContextMenu(float? customZoomFactor)
        {
            float? fCustomZoomFactor = null;
            if (customZoomFactor != null)
            {
                fCustomZoomFactor = (float)Math.Round((float)customZoomFactor, 2);
            }
            _zoomContextMenu.Items.Clear();
            bool bIsCustomSet = false;
            foreach (KeyValuePair<string, float> entry in DefaultZoomValues)
            {
                // A null custom factor makes this lifted comparison false, so no custom item is
                // inserted.
                if (fCustomZoomFactor > entry.Value && !bIsCustomSet)
                {
                    int nFactor = (int)Math.Round(ZoomFactor * 100.0f);
                    PELTELOR.ElreVia.ControlsContrib.CommandBar.CommandBarCheckBox customItem = _zoomContextMenu.Items.AddCheckBox((nFactor).ToString() + "%");
                    customItem.IsChecked = true;
                    customItem.Click += new System.EventHandler(OnCustomZoomClick);
                    bIsCustomSet = true;
                }

                PELTELOR.ElreVia.ControlsContrib.CommandBar.CommandBarCheckBox checkButton = _zoomContextMenu.Items.AddCheckBox(entry.Key);
                checkButton.Click += new System.EventHandler(OnDefaultZoomClick);

                // Without a custom factor, the preset whose text equals the current zoom in
                // rounded percent is checked.
                if (fCustomZoomFactor == null)
                {
                    int nFactor = (int)Math.Round(ZoomFactor * 100.0f);
                    string stCurrentZoomValue = nFactor.ToString() + "%";
                    if (checkButton.Text == stCurrentZoomValue)
                    {
                        checkButton.IsChecked = true;
                    }
                }

                if (fCustomZoomFactor == entry.Value && !bIsCustomSet)
                {
                    bIsCustomSet = true;
                    checkButton.IsChecked = true;
                }

            }
            // A custom factor below every preset, such as 0.1, is appended after the last preset.
            if(fCustomZoomFactor != null && !bIsCustomSet)
            {
                int nFactor = (int)Math.Round(ZoomFactor * 100.0f);
                PELTELOR.ElreVia.ControlsContrib.CommandBar.CommandBarCheckBox customItem = _zoomContextMenu.Items.AddCheckBox((nFactor).ToString() +  "%");
                customItem.IsChecked = true;
            }
            _zoomContextMenu.Items.AddSeparator();

            // The "..." entry after the separator hands arbitrary zoom entry to OnZoomArbitrary.
            _zoomContextMenu.Items.AddButton("...", OnZoomArbitrary);
        }

        /// <summary>
        /// Clicking the custom item only re-checks it; the zoom stays unchanged.
        /// </summary>
        private void OnCustomZoomClick(object sender, EventArgs e)
        {
            (sender as CommandBarCheckBox).IsChecked = true;
        }

        /// <summary>
        /// Looks up the clicked preset text in DefaultZoomValues and assigns that factor to
        /// ZoomFactor.
        /// </summary>
        private void OnDefaultZoomClick(object sender, EventArgs e)
        {
            CommandBarCheckBox checkItem = sender as CommandBarCheckBox;
            checkItem.IsChecked = true;

            float zoomValue;
            DefaultZoomValues.TryGetValue(checkItem.Text, out zoomValue);
            
            ZoomFactor = zoomValue;
        }
    }
}
