/*
 * Hosts a visualization editor as a document view that splits into a top tab panel and a bottom
 * canvas. The top panel holds the interface text editor, the hotkey configuration editor and the
 * element list editor, and the bottom panel holds the visual editor with its zoom control. Almost
 * every view, editor, property, online and printing call is forwarded to the inner visual editor.
 * Selection, marking and standard commands go to the top panel's editors or to the canvas,
 * depending on the selected tab, the splitter state and which panel last got focus. The
 * `_bDuringSave` flag makes `Select` and `Reload` do nothing while a save runs, and the stored
 * splitter layout is kept per object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.Utilities;
using System.Xml;

namespace PELTELOR.ElreVia.VisualEditor
{
	[TypeGuid("{99A95778-BF27-435A-9CB5-D7435DE47C0B}")]
	[AssociatedOnlineHelpTopic("core_Visualization.chm::/_visu_editor.htm")]
	[AssociatedOnlineHelpTopic("core_Visualization.chm::/f_visualization_editor.htm")]
	[AssociatedOnlineHelpTopic("ELREVIA.chm::/core_visualeditor_editor_home.htm")]
	public class CompoundVisualEditor : UserControl, ICompoundVisualEditor, IEditorView, IView, IEditor, IHasOnlineMode2, IHasOnlineMode, IPropertyViewModelProvider2, IPropertyViewModelProvider, IGenericInterfaceExtensionProvider, IKeyHandlingView, IViewHasMovableSplitter, IRefactoringCommandContext, INotifyOnVisibilityChanged, IViewSupportsBeforeClose, IPrintable, IHasAssociatedOnlineHelpTopic
	{
		/// <summary>
		/// Text editor for the visualization interface. `GetSelection`, `Select`, `Mark` and
		/// `UnmarkAll` reach it through `InterfaceEditorView`, and it becomes read-only while the
		/// visual editor is online.
		/// </summary>
		private IIECTextEditor2 _interfaceEditorView = null;
		private IHotkeysConfigurationEditor2 _hotKeysEditor = null;
		private IVisualElemListEditor2 _visualElemListEditor = null;
		private VisualEditor _visualEditor = null;
		/// <summary>
		/// Set only while `Save` runs. `Select` and `Reload` return at once while it is true, so
		/// nothing they do can interfere with the save in progress.
		/// </summary>
		private bool _bDuringSave = false;

		/// <summary>
		/// Can be null when the environment returns no implementation. In that case
		/// `AttachToEvent`, `DetachFromEvent` and `RaiseEvent` throw `NotSupportedException`.
		/// </summary>
		private IGenericInterfaceExtensionProvider _baseGenericInterfaceExtensionProvider;

		private System.Windows.Forms.ImageList _iconImages;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl _tabTopPanel;
		private SplitContainerEx _splitContainer;
		/// <summary>
		/// True after focus enters the tab control. It turns false when the visual editor is
		/// entered or clicked, or when `Select` targets a visual object; leaving the tab control
		/// does not reset it. `GetSelection` and `GetOnlineHelpUrl` read it.
		/// </summary>
		private bool _bTopPanelActive = false;

		/// <summary>
		/// Static, so every editor instance shares one text document provider and one hotkey
		/// configuration provider.
		/// </summary>
		private static readonly ITextDocumentProvider TEXT_DOCUMENT_PROVIDER = new VisualTextDocumentProvider();
		private static readonly IHotkeysConfigurationProvider VISU_OBJECT_HOTKEYS_CONFIGPROVIDER = new VisualObjectHotkeyConfigurationProvider();

		#region IRefactoringCommandContext Members

		/// <summary>
		/// Finds the word at the caret of the interface editor. If it matches a variable of this
		/// object's signature, ignoring case, the method returns `VisuVariable` with the object
		/// GUID and the variable name; otherwise it returns `Unknown`. For example, a caret inside
		/// `nCount` in a line that declares `NCOUNT` yields the description `NCOUNT`, the declared
		/// spelling.
		/// </summary>
		public RefactoringContextType GetRefactoringContext(out Guid signatureGuid, out string stDescription)
		{
			// Standard return values
			signatureGuid = Guid.Empty;
			stDescription = null;

			// Try to read selected word in visu interface editor
			long nPos = 0;
			int nLen = -1;
			// Only the start of the selection is used; its length is ignored.
			InterfaceEditorView.GetSelection(out nPos, out nLen);

			long nLine;
			short nChar;
			// The combined position holds a line id and a character offset, which are split apart
			// here and used to find the word.
			PositionHelper.SplitPosition(nPos, out nLine, out nChar);

			IMetaObject metaObject = GetObjectToRead();
			if (metaObject == null)
				return RefactoringContextType.Unknown;

            string stSelectedWord = null;
            ITextDocument document = TEXT_DOCUMENT_PROVIDER.GetTextDocument(metaObject.Object);

            if (document != null && !String.IsNullOrEmpty(document.Text))
            {
                int nLineIndex = document.FindLineById(nLine);
                string stLine = document.GetLineText(nLineIndex);
                int nStart = TextUtilities.FindWordStart(stLine, nChar, null);
                // The word end is searched from the character after the caret. With the caret on
                // the last letter of a word, the end still lands past that letter.
                int nEnd = TextUtilities.FindWordEnd(stLine, nChar + 1, null);
                stSelectedWord = stLine.Substring(nStart, nEnd - nStart);
            }

			if (String.IsNullOrEmpty(stSelectedWord))
				return RefactoringContextType.Unknown;

			// See if word is a visu interface variable
			IPreCompileContext pContext = null;
			ILanguageModelManager languageModelMgr = APEnvironment.LanguageModelMgr;
			// The language model is asked for the signature by object GUID. The precompile context
			// starts as null and is passed by reference.
			ISignature signature = languageModelMgr.FindSignature(ObjectGuid, ref pContext);
			if (signature != null)
			{
				// Search variable with selected name
				List<IVariable> lstVariables = new List<IVariable>(signature.All);
				foreach (IVariable variable in lstVariables)
					if (string.Equals(stSelectedWord, variable.OrgName, StringComparison.OrdinalIgnoreCase))
					{
						signatureGuid = ObjectGuid;
						stDescription = variable.OrgName;
						return RefactoringContextType.VisuVariable;
					}
			}

			return RefactoringContextType.Unknown;
		}

		#endregion IRefactoringCommandContext Members

		public void BeforeClose()
		{
			_visualEditor.BeforeClose();
		}

		#region creation interface
		/// <summary>
		/// Order matters here: the visual editor must exist before the zoom control, which reads
		/// its zoom button bounds and factor. The interface editor must also exist before its tab
		/// page, because it is initialized with icons taken from the visual editor.
		/// </summary>
		public CompoundVisualEditor()
		{
            InitializeComponent();
            _baseGenericInterfaceExtensionProvider = APEnvironment.TryCreateGenericInterfaceExtensionProviderImpl();
			_visualEditor = new VisualEditor(this);
            APEnvironment.DpiAdapter.AdaptControl(_visualEditor.Control);
            _visualEditor.Dock = DockStyle.Fill;

			// Try to redraw zoom button after size changes
			_visualEditor.Resize += new EventHandler(this.OnResize);

			// Try to fix problems with activation of the visual editor and the zoom control
			_visualEditor.Enter += new EventHandler(this.OnEnterVisualEditor);
			// Entering and clicking both go to the same handler, so either one clears the top
			// panel flag and focuses the canvas.
			_visualEditor.Click += new EventHandler(this.OnEnterVisualEditor);

			// Try to sync hotkey changes from visual editor within the hotkey configuration
			_visualEditor.HotkeysReload += new EventHandler(this.OnVisualEditorHotkeysReload);
			_visualEditor.OnlineModeChanged += OnVisualEditorOnlineModeChanged;

			// Create zoom control
			ZoomControl zoomCtrl = new ZoomControl();
			zoomCtrl.Initialize(_visualEditor, this.Font, _visualEditor.ZoomButtonBounds);
			zoomCtrl.ZoomFactor = _visualEditor.ZoomFactor;
			_visualEditor.ZoomControl = zoomCtrl;
 
            // The zoom control is added to the bottom panel before the docked visual editor. This
            // places it in front of the canvas in the z-order.
            _splitContainer.Panel2.Controls.Add(zoomCtrl);
			_splitContainer.Panel2.Controls.Add(_visualEditor);

			// Create interface view
			_interfaceEditorView = APEnvironment.CreateIECTextEditor();
			Debug.Assert(_interfaceEditorView != null);
			// The interface editor is initialized with inline monitoring and the shared text
			// document provider, with this compound editor passed as its first argument.
			_interfaceEditorView.Initialize(this, SmallIcon, LargeIcon, TEXT_DOCUMENT_PROVIDER, MonitoringMode.Inline, false);
			APEnvironment.DpiAdapter.AdaptControl(_interfaceEditorView.Control);
			_interfaceEditorView.Control.Dock = DockStyle.Fill;
			IIECTextEditor6 ex = _interfaceEditorView as IIECTextEditor6;
			if (ex != null)
				ex.ShowPrecompileErrors = false;

			// Track activation of the top panel
			this._tabTopPanel.Enter += new EventHandler(this.OnEnterTopTab);
			this._tabTopPanel.Leave += new EventHandler(this.OnLeaveTopTab);

			// Add interface-editor
			TabPage tabTemp = new TabPage();
			// Tab image indexes 0, 1 and 2 match the three icons named in `InitializeComponent`.
			tabTemp.ImageIndex = 0;
			tabTemp.Text = Strings.VisualShowInterface_Name;
			tabTemp.Controls.Add(_interfaceEditorView.Control);
			// The tag types identify each tab to `GetTabIndex`, `CanExecuteStandardCommand` and
			// `ExecuteStandardCommand`. A tab page without one of these tags cannot be found by
			// its enum value.
			tabTemp.Tag = new TabPageIViewEditorAccess(_interfaceEditorView);
			this._tabTopPanel.TabPages.Add(tabTemp);

			// Create hotkey edior
			_hotKeysEditor = new Hotkeys.HotkeysEditor();
			APEnvironment.DpiAdapter.AdaptControl(_hotKeysEditor.Control);
			_hotKeysEditor.Control.Dock = DockStyle.Fill;
			_hotKeysEditor.ModificationDone += new EventHandler(this.OnHotKeysEditorModificationDone);

			// Add hotkey editor
			tabTemp = new TabPage();
			tabTemp.ImageIndex = 1;
			tabTemp.Text = Strings.Hotkey_Configuration;
			tabTemp.Controls.Add(_hotKeysEditor.Control);
			tabTemp.Tag = new TabPageHotKeyEditorAccess(_hotKeysEditor);
			this._tabTopPanel.TabPages.Add(tabTemp);

			// Create VisualElemListEditorControl
			_visualElemListEditor = new VisualElemList.VisualElemListEditor();
			APEnvironment.DpiAdapter.AdaptControl(_visualElemListEditor.Control);
			_visualElemListEditor.Control.Dock = DockStyle.Fill;

			// Add VisualElemEditor
			tabTemp = new TabPage();
			tabTemp.ImageIndex = 2;
			tabTemp.Text = Strings.Elementlist_Configuration;
			tabTemp.Controls.Add(_visualElemListEditor.Control);
			tabTemp.Tag = new TabPageVisualElemListEditorAccess(_visualElemListEditor);
			this._tabTopPanel.TabPages.Add(tabTemp);
		}

		/// <summary>
		/// All three top panel editors follow the online state of the visual editor. They are
		/// read-only while it is online and editable again when it goes offline.
		/// </summary>
		void OnVisualEditorOnlineModeChanged(object sender, System.EventArgs e)
		{
			_interfaceEditorView.ReadOnly = _visualEditor.IsOnline();
			_hotKeysEditor.ReadOnly = _visualEditor.IsOnline();
			_visualElemListEditor.ReadOnly = _visualEditor.IsOnline();
		}

		/// <summary>
		/// The culture subscription is tied to the window handle, so it is removed again in
		/// `OnHandleDestroyed` and does not keep the view alive after its handle is gone.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			ComponentManager.Singleton.EffectiveCultureChanged += OnEffectiveCultureChanged;
			base.OnHandleCreated(e);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			ComponentManager.Singleton.EffectiveCultureChanged -= OnEffectiveCultureChanged;
			base.OnHandleDestroyed(e);
		}

		void OnEffectiveCultureChanged(object sender, EventArgs e)
		{
			// close on change of culture - reloading of objects would be too complex
			APEnvironment.Engine.Frame.CloseView(this);
		}

		#endregion

		#region operation

		/// <summary>
		/// The enum value is mapped to a tab index through `GetTabIndex`. An unmatched value gives
		/// -1, and the method then returns false.
		/// </summary>
		public bool IsTabPageShown(CompoundEditorTabPages tabPage)
		{
			// The tab counts as shown only if the top panel is expanded. The enum value is mapped
			// to the tab page by the editor access stored in the tab tag.
			int nIndex = GetTabIndex(tabPage);
			return !_splitContainer.Panel1Minimized && nIndex >= 0 && _tabTopPanel.SelectedIndex == nIndex;
		}

		/// <summary>
		/// Scans the tabs in their current order and returns the index of the first tab whose tag
		/// type matches. The index can change once `Reload` removes tabs.
		/// </summary>
		private int GetTabIndex(CompoundEditorTabPages tabPage)
		{
			foreach (TabPage tPage in _tabTopPanel.TabPages)
			{
				object tag = tPage.Tag;
				if ((tabPage == CompoundEditorTabPages.Interface && tag is TabPageIViewEditorAccess) ||
					(tabPage == CompoundEditorTabPages.Hotkeys && tag is TabPageHotKeyEditorAccess) ||
					(tabPage == CompoundEditorTabPages.VisualElemList && tag is TabPageVisualElemListEditorAccess))
					return _tabTopPanel.TabPages.IndexOf(tPage);
			}
			return -1;
		}

		public void HideTopPanel()
		{
			if (!_splitContainer.Panel1Minimized)
				_splitContainer.MinimizePanel1();
		}

		/// <summary>
		/// Expands both panels, selects the requested tab if it exists, and then stores the new
		/// layout for this object. The layout is stored even when the tab was not found.
		/// </summary>
		public void ShowTopPanelEditor(CompoundEditorTabPages tabPage)
		{
			// Show panel
			_splitContainer.RestorePanels();
			int nIndex = GetTabIndex(tabPage);
			if (nIndex >= 0)
				_tabTopPanel.SelectedIndex = nIndex;
			OptionHelper.StoreSplitContainerExState(_visualEditor.ObjectGuid, _splitContainer, _tabTopPanel);
		}

		/// <summary>
		/// True only when keyboard focus is inside the canvas. Keyboard handling and standard
		/// commands use this to decide whether the canvas or the selected tab gets the input.
		/// </summary>
		public bool VisualEditorActive => _visualEditor != null && _visualEditor.ContainsFocus;

		#endregion

		#region IEditor Members

		/// <summary>
		/// Two compound editors are equal when their inner visual editors are equal, and
		/// `GetHashCode` uses the same inner editor so equal instances hash alike.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is CompoundVisualEditor))
				return false;
			CompoundVisualEditor other = obj as CompoundVisualEditor;
			return _visualEditor.Equals(other._visualEditor);
		}

		public override int GetHashCode()
		{
			Debug.Assert(_visualEditor != null);
			return _visualEditor.GetHashCode();
		}

		public IIECTextEditor2 InterfaceEditorView => _interfaceEditorView;

        public IVisualEditor VisualEditor => _visualEditor;

        public IPropertyNode GetPropertyRootNode()
		{
			return _visualEditor.GetPropertyRootNode();
		}

		public string ProviderName => _visualEditor.ProviderName;

        public IPropertyViewNode[] PropertyRootNodes => _visualEditor.PropertyRootNodes;

        public IPropertyViewComparer PropertyComparer => _visualEditor.PropertyComparer;

        public IPropertyViewFilter PropertyFilter => _visualEditor.PropertyFilter;

        public event PropertyViewModelEventHandler ChangedProperties;

		//add for code analysis
		void DummyMethod()
		{
			if (ChangedProperties != null)
				ChangedProperties(this, null);
		}

        public bool ShowExpert => _visualEditor.ShowExpert;

        public string CategoryFilter
		{
			get { return _visualEditor.CategoryFilter; }
			set { _visualEditor.CategoryFilter = value; }
		}

		public string DefaultCategory => _visualEditor.DefaultCategory;

		/// <summary>
		/// Orders combined source positions so that hotkey positions come before all others. For
		/// example, a hotkey position compared with a canvas position returns -1. Two hotkey
		/// positions are ordered by the hotkey editor.
		/// </summary>
		public int ComparePositions(long nPosition1, long nPosition2)
		{
			IVisualSourcePosition3 pos1 = APEnvironment.CreateVisualSourcePosition();
			IVisualSourcePosition3 pos2 = APEnvironment.CreateVisualSourcePosition();
			pos1.Position = nPosition1;
			pos2.Position = nPosition2;
			if (pos1.HotkeyPosition && !pos2.HotkeyPosition)
				return -1;
			if (!pos1.HotkeyPosition && pos2.HotkeyPosition)
				return 1;
			if (pos1.HotkeyPosition && pos2.HotkeyPosition)
				return _hotKeysEditor.ComparePositions(nPosition1, nPosition2);

			// Plain object positions are ordered by their numeric value. Only the sign of the
			// result is meant to be read.
			return nPosition1.CompareTo(nPosition2);
		}

		/// <summary>
		/// Asks the editor that last had focus in the top panel for the selection, provided its tab
		/// is shown; otherwise it asks the canvas. Positions from the interface editor are turned
		/// from a local line id into a global interface-line position, so `Select` can map them
		/// back.
		/// </summary>
		public void GetSelection(out long nPosition, out int nLength)
		{
			if (IsTabPageShown(CompoundEditorTabPages.Hotkeys) && _bTopPanelActive)
				_hotKeysEditor.GetSelection(out nPosition, out nLength);
			else if (IsTabPageShown(CompoundEditorTabPages.Interface) && _bTopPanelActive)
			{
				IVisualObject visuObject = _visualEditor.CurrentVisualObject;
				if (visuObject != null)
				{
					InterfaceEditorView.GetSelection(out nPosition, out nLength);

					// Convert local interface position to global selection
					long nLine;
					short nOffset;
					PositionHelper.SplitPosition(nPosition, out nLine, out nOffset);
					int nLineIndex = visuObject.Interface.FindLineById(nLine);
					IVisualSourcePosition8 pos = APEnvironment.CreateVisualSourcePosition();
					// The line index, not the line id, is stored in the global position, and the
					// compile-position flag is set on it. The character offset is recombined
					// afterwards.
					pos.SetVisuInputLine(nLineIndex);
					pos.SetCompilePosition(true);
					nPosition = PositionHelper.CombinePosition(pos.Position, nOffset);
				}
				else
					_visualEditor.GetSelection(out nPosition, out nLength);
			}
			else
				_visualEditor.GetSelection(out nPosition, out nLength);
		}

		/// <summary>
		/// Chooses the target editor by the kind of position: interface input lines open the
		/// interface tab, hotkey positions open the hotkey tab, and anything else goes to the
		/// canvas. Any exception thrown on the way is swallowed, so a bad position leaves the view
		/// as it was.
		/// </summary>
		public void Select(long nPosition, int nLength)
		{
			if (_bDuringSave)
				return;

			try
			{
				IVisualSourcePosition3 pos = APEnvironment.CreateVisualSourcePosition();
				pos.Position = nPosition;
				if (pos.VisuInputdefinition)
				{
					// Position for visu interface -> Select interface editor
					ShowTopPanelEditor(CompoundEditorTabPages.Interface);

					// Convert global selection to local interface selection
					long nLine;
					short nChar;
					PositionHelper.SplitPosition(nPosition, out nLine, out nChar);
					ITextDocument textDocument = ((IVisualObject)GetObjectToRead().Object).Interface;

					if (textDocument != null)
					{
						// Map line index to line Id
						int nLineIndex = (int)((nLine >> 16) & 0xFFFFF);
						long nLineId = textDocument.GetLineId(nLineIndex);
						long nPositionInterface;

						// 0xD marks empty line - this must positioned at the end of the line
						if (nChar == 0xD)
						{
							int nLength2 = textDocument.GetLineLength(nLineIndex);
							nChar = (short)(nLength2 - nLength - 1);
							if (nChar < 0 || nChar > nLength2)
								nChar = 0;
						}

						nPositionInterface = PositionHelper.CombinePosition(nLineId, nChar);
						InterfaceEditorView.Select(nPositionInterface, nLength);
					}
				}
				else if (pos.HotkeyPosition)
				{
					// Position for hotkey
					ShowTopPanelEditor(CompoundEditorTabPages.Hotkeys);
					_hotKeysEditor.Select(nPosition, nLength);
				}
				else
				{
					// Position for visual object -> Select visual editor
					Debug.Assert(_visualEditor != null);
					// Clearing the flag makes later `GetSelection` and help lookups refer to the
					// canvas.
					_bTopPanelActive = false;
					_visualEditor.Select(nPosition, nLength);
				}
			}
			catch
			{
				// Don't set focus if exceptions are catched
			}
		}

		public void UnmarkAll(object tag)
		{
			// Forward mark request to both editors
			InterfaceEditorView.UnmarkAll(tag);
			Debug.Assert(_visualEditor != null);
			_visualEditor.UnmarkAll(tag);
		}

		public IEditor Editor { get { return this; } }

		public void Mark(long nPosition, int nLength, object tag)
		{
			// Forward mark request to both editors
			if (_interfaceEditorView != null)
				InterfaceEditorView.Mark(nPosition, nLength, tag);
			Debug.Assert(_visualEditor != null);
			_visualEditor.Mark(nPosition, nLength, tag);
		}

		/// <summary>
		/// Whenever the editor has an online application, no standard command is offered. Otherwise
		/// the canvas decides if it has focus or no tab is selected, and the selected tab's access
		/// object decides in all other cases.
		/// </summary>
		public bool CanExecuteStandardCommand(Guid commandGuid)
		{
			Debug.Assert(_visualEditor != null);
			if (_visualEditor.OnlineState.OnlineApplication != Guid.Empty)
				return false;

			if (VisualEditorActive || _tabTopPanel.SelectedTab == null)
				return _visualEditor.CanExecuteStandardCommand(commandGuid);

			ITabPageEditorAccess access = _tabTopPanel.SelectedTab.Tag as ITabPageEditorAccess;
			if (access != null)
				return access.CanExecuteStandardCommand(commandGuid);

			return false;
		}

		/// <summary>
		/// The tab control appears as a pane only while the top panel is expanded.
		/// </summary>
		public Control[] Panes
		{
			get
			{
				if (_splitContainer.Panel1Minimized)
					return new Control[] { _visualEditor };
				return new Control[] { _tabTopPanel, _visualEditor };
			}
		}

		public Control Control  {	get { return this; }	}

        public Icon LargeIcon => _visualEditor.LargeIcon;

        public string Description => _visualEditor.Description;

        public string Caption => _visualEditor.Caption;

        public DockingPosition DefaultDockingPosition
		{	get	{	return DockingPosition.Document;	}	}

		public void ExecuteStandardCommand(Guid commandGuid)
		{
			Debug.Assert(_visualEditor != null);
			if (VisualEditorActive || _tabTopPanel.SelectedTab == null)
				_visualEditor.ExecuteStandardCommand(commandGuid);
			else
			{
				ITabPageEditorAccess access = _tabTopPanel.SelectedTab.Tag as ITabPageEditorAccess;
				if (access != null)
					access.ExecuteStandardCommand(commandGuid);
			}
		}

        public Icon SmallIcon => _visualEditor.SmallIcon;

        public DockingPosition PossibleDockingPositions
		{	get	{	return DockingPosition.Document;	}	}

		public IMetaObject GetObjectToRead()
		{
			return _visualEditor.GetObjectToRead();
		}

		public Guid ObjectGuid => _visualEditor.ObjectGuid;

        /// <summary>
        /// The available target providers are assigned before the canvas reloads. The same array is
        /// then searched for a hotkeys provider to reinitialize the hotkey editor, and the element
        /// list editor is reinitialized from the canvas. If the object is a light target
        /// visualization, tab pages whose access object is neither the element list editor nor the
        /// interface editor are removed from the tab control.
        /// </summary>
        public void Reload()
		{
			// reload can't be called once within an open save operation
			if (_bDuringSave)
				return;

			// reload of visual elements interrupts. so assign current available target providers first
			IAvailableTargetProvider[] afAvailableTargetProviders = GetCurrentAvailableTargetProviders();
			Debug.Assert(afAvailableTargetProviders != null);
			_visualEditor.AssignAvailableTargetProviders(afAvailableTargetProviders);

			// Reload visual editor
			_visualEditor.Reload();

			// Reload interface editor. the interface editor has no hooks into language extension and it anyway shows the current interface version
			// so just reload it.
			if (_interfaceEditorView != null)
				_interfaceEditorView.Reload();
            
			// Reload hot key editor
			foreach (IAvailableTargetProvider availableTargetProvider in afAvailableTargetProviders)
				if (availableTargetProvider is IAvailableHotkeysProvider)
				{
					// Every hotkeys provider found calls `Initialize` again, so the last one in
					// the array is the one that stays in effect.
					_hotKeysEditor.Initialize(this, VISU_OBJECT_HOTKEYS_CONFIGPROVIDER, (IAvailableHotkeysProvider)availableTargetProvider);
				}

			_visualElemListEditor.Initialize((IVisualEditor)_visualEditor, _visualEditor);

			bool blibmanVisu = false;

			// create target visu light
			ITargetVisuLight ttVisuLight = APEnvironment.CreateTargetVisuLight();
			ttVisuLight.Initialize(_visualEditor.ProjectHandle, _visualEditor.ObjectGuid);

			if (ttVisuLight.IsTargetVisuLight())
				blibmanVisu = true;

			// trim tabpages in case of visualight
			foreach (TabPage tPage in _tabTopPanel.TabPages)
			{
				ITabPageEditorAccess tabAccess = tPage.Tag as ITabPageEditorAccess;
					
				if (tabAccess != null)
				{
					if (blibmanVisu == true &&
						!(tabAccess is TabPageVisualElemListEditorAccess) &&
						!(tabAccess is TabPageIViewEditorAccess))
					{
						_tabTopPanel.TabPages.Remove(tPage);
					}
				}
			}
		}

		public void SetObject(int nProjectHandle, Guid objectGuid)
		{
			// Forward request to both editors
			if (_interfaceEditorView != null)
				_interfaceEditorView.SetObject(nProjectHandle, objectGuid);
			_visualEditor.SetObject(nProjectHandle, objectGuid);
		}

		/// <summary>
		/// Like `SetObject`, but it also assigns the current target providers before passing the
		/// copy and diff arguments to the canvas's direct set.
		/// </summary>
		internal void SetObjectDirect(int nProjectHandle, Guid objectGuid, bool bCopy, int nProjectHandleForDiff, Guid objectGuidForDiff)
		{
			// Forward request to both editors
			if (_interfaceEditorView != null)
				_interfaceEditorView.SetObject(nProjectHandle, objectGuid);
			_visualEditor.SetObject(nProjectHandle, objectGuid);

			// assign available target provider to initialize hotkeys
			IAvailableTargetProvider[] afAvailableTargetProviders = GetCurrentAvailableTargetProviders();
			Debug.Assert(afAvailableTargetProviders != null);
			_visualEditor.AssignAvailableTargetProviders(afAvailableTargetProviders);

			_visualEditor.SetObjectDirect(nProjectHandle, objectGuid, bCopy, nProjectHandleForDiff, objectGuidForDiff);
		}

        public int ProjectHandle => _visualEditor.ProjectHandle;

        /// <summary>
        /// A nested call during a save returns at once. The flag is cleared in `finally`, so a save
        /// that throws does not leave `Select` and `Reload` blocked.
        /// </summary>
        public void Save(bool bCommit)
        {
            if (_bDuringSave)
                return;

            try
            {
                _bDuringSave = true;
                _visualEditor.DoSave(bCommit, this);
            }
            finally
            {
                _bDuringSave = false;
            }
        }

		public IMetaObject GetObjectToModify()
		{
			return _visualEditor.GetObjectToModify();
		}
		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompoundVisualEditor));
			this._iconImages = new System.Windows.Forms.ImageList(this.components);
			this._tabTopPanel = new System.Windows.Forms.TabControl();
			this._splitContainer = new SplitContainerEx();
			((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
			this._splitContainer.Panel1.SuspendLayout();
			this._splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// _iconImages
			// 
			this._iconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_iconImages.ImageStream")));
			this._iconImages.TransparentColor = System.Drawing.Color.Transparent;
			this._iconImages.Images.SetKeyName(0, "InterfaceEditor.ico");
			this._iconImages.Images.SetKeyName(1, "KeyboardUsageSmall.ico");
			this._iconImages.Images.SetKeyName(2, "ShowVisualElemListSmall.ico");
			// 
			// _tabTopPanel
			// 
			resources.ApplyResources(this._tabTopPanel, "_tabTopPanel");
			this._tabTopPanel.ImageList = this._iconImages;
			this._tabTopPanel.Name = "_tabTopPanel";
			this._tabTopPanel.SelectedIndex = 0;
			// 
			// _splitContainer
			// 
			resources.ApplyResources(this._splitContainer, "_splitContainer");
			this._splitContainer.Name = "_splitContainer";
			this._splitContainer.Panel1.Controls.Add(this._tabTopPanel);
			// 
			// CompoundVisualEditor
			// 
			this.Controls.Add(this._splitContainer);
			this.Name = "CompoundVisualEditor";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.OnLoad);
			this._splitContainer.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
			this._splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region event handling

		/// <summary>
		/// The stored layout is restored before the splitter handler is attached. Restoring the
		/// layout therefore cannot write it back through `OnSplitterMoved`.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			OptionHelper.RestoreSplitContainerExState(_visualEditor.ObjectGuid, _splitContainer, _tabTopPanel);
			_splitContainer.SplitterMoved += new SplitterEventHandler(OnSplitterMoved);
		}

		/// <summary>
		/// Skipped while `MinimizePanel1WithoutStoring` runs, so an automatic collapse does not
		/// overwrite the layout chosen by the user.
		/// </summary>
		private void OnSplitterMoved(object sender, SplitterEventArgs e)
		{
			if (!_dontStoreSplitterPosition)
				OptionHelper.StoreSplitContainerExState(_visualEditor.ObjectGuid, _splitContainer, _tabTopPanel);
		}

		private void OnVisualEditorHotkeysReload(object sender, EventArgs e)
		{
			_hotKeysEditor.Reload();
		}

		private void OnHotKeysEditorModificationDone(object sender, EventArgs e)
		{
			_visualEditor.HotkeysModified();
		}

		private void OnResize(object sender, EventArgs e)
		{
			Rectangle rect = _visualEditor.ZoomButtonBounds;
			// The zoom control is placed 45 pixels left of the zoom button and given a fixed size
			// of 65 by 20. For example, button bounds at (500, 10) give zoom control bounds of
			// (455, 10, 65, 20).
			_visualEditor.ZoomControl.Bounds = new Rectangle(rect.X - 45, rect.Y, 65, 20);
		}

		private void OnEnterVisualEditor(object sender, EventArgs e)
		{
			_bTopPanelActive = false;
			if (!_visualEditor.Focused)
				_visualEditor.Focus();
		}

		private void OnEnterTopTab(object sender, EventArgs e)
		{
			// Save visu panel tab for later selection
			_bTopPanelActive = true;
		}

		void OnLeaveTopTab(object sender, EventArgs e)
        {
            PutLanguageModelIfInterfaceHasChanged();
        }

        /// <summary>
        /// Only runs for an object opened for modification. It compares the interface text being
        /// edited with the interface text of the object as read from the object manager. When the
        /// two differ, the language model is rebuilt from the edited object, so the changes made in
        /// the top panel become visible once focus leaves it.
        /// </summary>
        private void PutLanguageModelIfInterfaceHasChanged()
        {
            // try to write language model when interface is changed 
            IMetaObject currMetaObject = _visualEditor.CurrentVisualMetaObject;
            if (currMetaObject != null && currMetaObject.IsToModify)
            {
                ITextDocument docInterfaceEdit = _visualEditor.CurrentVisualObject.Interface;
                IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(currMetaObject.ProjectHandle, currMetaObject.ObjectGuid);
                ITextDocument docInterface = (metaObject == null ? null : metaObject.Object as IVisualObject)?.Interface;
                if (docInterfaceEdit != null && docInterface != null && docInterfaceEdit.Text != docInterface.Text)
                    APEnvironment.LanguageModelMgr.PutLanguageModel(_visualEditor.CurrentVisualObject, false);
            }
        }

        #endregion

		#region private helper methdods

		/// <summary>
		/// Helper for ObjectContextProvider interface
		/// </summary>
		/// <returns></returns>
		private IAvailableTargetProvider[] GetCurrentAvailableTargetProviders()
		{
            // The searcher is built from this view's project handle and object GUID, which both
            // come from the visual editor. `Reload` and `SetObjectDirect` call this again each
            // time, rather than keeping a cached list.
            AvailableTargetProviderSearcher availableTargetProviderHelper = new AvailableTargetProviderSearcher(ProjectHandle, ObjectGuid);
            IAvailableTargetProvider[] afAvailableTargetProviders = availableTargetProviderHelper.GetCurrentTargetProviders();

			return afAvailableTargetProviders;
		}

		bool _dontStoreSplitterPosition = false;
		/// <summary>
		/// The flag is reset in `finally`, so a collapse that throws still lets later splitter
		/// moves be stored.
		/// </summary>
		private void MinimizePanel1WithoutStoring()
		{
			try
			{
				_dontStoreSplitterPosition = true;
				if (!_splitContainer.Panel1Minimized)
					_splitContainer.MinimizePanel1();
			}
			finally
			{
				_dontStoreSplitterPosition = false;
			}
		}

		#endregion
		#region Members of IHasOnlineMode
		public bool SelectOnlineState(IOnlineUIServices uiServices, out OnlineState onlineState)
		{
			return _visualEditor.SelectOnlineState(uiServices, out onlineState);
		}

		public OnlineState OnlineState
		{
			get
			{
				return _visualEditor.OnlineState;
			}
			// Going online collapses the top panel without touching the stored layout. Going
			// offline restores the layout stored for the object.
			set 
			{
				_visualEditor.OnlineState = value;
				if (_visualEditor.IsOnline())
					MinimizePanel1WithoutStoring();
				else
					OptionHelper.RestoreSplitContainerExState(_visualEditor.ObjectGuid, _splitContainer, _tabTopPanel);
			}
		}

		#endregion

		#region Members of IHasOnlineMode2
		public bool NotifyOnly()
		{
			return _visualEditor.NotifyOnly();
		}
		#endregion

		#region Members of IGenericInterfaceExtensionProvider

		public void AttachToEvent(string stEvent, GenericEventDelegate callback)
		{
			if (_baseGenericInterfaceExtensionProvider != null)
				_baseGenericInterfaceExtensionProvider.AttachToEvent(stEvent, callback);
			else
				throw new NotSupportedException();
		}

		public void DetachFromEvent(string stEvent, GenericEventDelegate callback)
		{
			if (_baseGenericInterfaceExtensionProvider != null)
				_baseGenericInterfaceExtensionProvider.DetachFromEvent(stEvent, callback);
			else
				throw new NotSupportedException();
		}

		public void RaiseEvent(string stEvent, XmlDocument eventData)
		{
			if (_baseGenericInterfaceExtensionProvider != null)
				_baseGenericInterfaceExtensionProvider.RaiseEvent(stEvent, eventData);
			else
				throw new NotSupportedException();
		}

		/// <summary>
		/// All functions of the forwarded extension provider must be added
		/// An alternative to consider: forward all functions which are not supported by <see cref="CompoundVisualEditor"/>
		/// </summary>
		public bool IsFunctionAvailable(string stFunction)
		{
			if (stFunction == null)
				throw new ArgumentNullException("stFunction");

			switch (stFunction)
			{
				case "DoNotSaveProvider":
				case "GetExpansionType":
				case "GetPersistenceGuid":
				case "GetExpandedNodes":
				case "SetExpandedNodes":
				case "GetTopmostNode":
				case "SetTopmostNode":
					return true;
			}

			return false;
		}

		public XmlDocument CallFunction(string stFunction, XmlDocument functionData)
		{
			if (stFunction == null)
				throw new ArgumentNullException("stFunction");
			if (functionData == null)
				throw new ArgumentNullException("functionData");

			// Each call gets an `Output` root element. Function names that are not handled, and
			// handled names the canvas does not support, return this empty element.
			XmlDocument returnData = new XmlDocument();
			returnData.AppendChild(returnData.CreateElement("Output"));
			IGenericInterfaceExtensionProvider extensionProvider = _visualEditor;

			switch (stFunction)
			{
				case "DoNotSaveProvider":
					bool bDoNotSaveProvider = false;
					if (_visualEditor != null && extensionProvider.IsFunctionAvailable("DoNotSaveProvider"))
					{
						XmlDocument doc = new XmlDocument();
						doc.AppendChild(doc.CreateElement("Input"));
						// The canvas is called with an empty `Input` document; the caller's data
						// is not passed on. The boolean it returns is parsed with the XML format
						// and written back in the same format.
						bDoNotSaveProvider = XmlConvert.ToBoolean(extensionProvider.CallFunction("DoNotSaveProvider", doc).DocumentElement.InnerText);
					}
					returnData.DocumentElement.InnerText = XmlConvert.ToString(bDoNotSaveProvider);
					break;
				case "GetExpansionType":
					if (_visualEditor != null && extensionProvider.IsFunctionAvailable("GetExpansionType"))
						return extensionProvider.CallFunction("GetExpansionType", functionData);
					break;
				case "GetPersistenceGuid":
					if (_visualEditor != null && extensionProvider.IsFunctionAvailable("GetPersistenceGuid"))
						return extensionProvider.CallFunction("GetPersistenceGuid", functionData);
					break;
				case "GetExpandedNodes":
					if (_visualEditor != null && extensionProvider.IsFunctionAvailable("GetExpandedNodes"))
						return extensionProvider.CallFunction("GetExpandedNodes", functionData);
					break;
				case "SetExpandedNodes":
					if (_visualEditor != null && extensionProvider.IsFunctionAvailable("SetExpandedNodes"))
						return extensionProvider.CallFunction("SetExpandedNodes", functionData);
					break;
				case "GetTopmostNode":
					if (extensionProvider != null && extensionProvider.IsFunctionAvailable("GetTopmostNode"))
						return extensionProvider.CallFunction("GetTopmostNode", functionData);
					break;
				case "SetTopmostNode":
					if (extensionProvider != null && extensionProvider.IsFunctionAvailable("SetTopmostNode"))
						return extensionProvider.CallFunction("SetTopmostNode", functionData);
					break;
			}

			return returnData;
		}

		#endregion

		#region Members of IKeyHandlingView

		/// <summary>
		/// Key interception and key handling apply only while focus is inside the canvas. Otherwise
		/// they return false without asking the canvas.
		/// </summary>
		public bool InterceptKeys
		{
			get
			{
				return VisualEditorActive && _visualEditor.InterceptKeys;
			}
		}

		public bool HandleKeyDown(KeyEventArgs key)
		{
			return VisualEditorActive && _visualEditor.HandleKeyDown(key);
		}

		public bool HandleKeyUp(KeyEventArgs key)
		{
			return VisualEditorActive && _visualEditor.HandleKeyUp(key);
		}

		#endregion Members of IKeyHandlingView

		#region Members of IViewHasMovableSplitter

		/// <summary>
		/// A minimized top panel is reported first, so if both panels report minimized the result
		/// is `Panel2Visible`. Values outside the three cases are ignored by the setter.
		/// </summary>
		public MovableSplitterPosition MovableSplitterPosition
		{
			get
			{
				if (_splitContainer.Panel1Minimized)
					return MovableSplitterPosition.Panel2Visible;
				if (_splitContainer.Panel2Minimized)
					return MovableSplitterPosition.Panel1Visible;
				return MovableSplitterPosition.BothPanelsVisible;
			}
			set
			{
				switch (value)
				{
					default:
						return;
					case MovableSplitterPosition.Panel2Visible:
						_splitContainer.MinimizePanel1();
						return;
					case MovableSplitterPosition.Panel1Visible:
						_splitContainer.MinimizePanel2();
						return;
					case MovableSplitterPosition.BothPanelsVisible:
						_splitContainer.RestorePanels();
						return;
				}
			}
		}

		#endregion Members of IViewHasMovableSplitter

		#region Members of INotifyOnVisibilityChanged

		public void OnVisibilityChanged(bool bVisible)
		{
			_visualEditor.OnVisibilityChanged(bVisible);
		}

		public void EnableVisibilityChangeNotification()
		{
			_visualEditor.EnableVisibilityChangeNotification();
		}

		#endregion

		#region IPrintable Members

		/// <summary>
		/// Prints the current visual object. The position and length arguments are not used.
		/// </summary>
		public IPrintPainter CreatePrintPainter(long nPosition, int nLength)
		{
			return new Print.VisualPrintPainter(_visualEditor.CurrentVisualObject);
		}

		#endregion IPrintable - Members

		#region IHasAssociatedOnlineHelpTopic Members
		public string GetOnlineHelpKeyword()
		{
			return null;
		}

		private const string ONLINE_HELP_VISUALIZATION_EDITOR = "core_Visualization.chm::/_visu_editor.htm";
		private const string ONLINE_HELP_INTERFACE_EDITOR = "core_Visualization.chm::/_visu_cmd_interface_editor";
		private const string ONLINE_HELP_HOTKEYS_CONFIGURATION = "core_Visualization.chm::/_visu_cmd_hotkeys_editor.htm";
		private const string ONLINE_HELP_ELEMENT_PROPERTIES = "core_Visualization.chm::/_visu_view_element_properties.htm";

		/// <summary>
		/// While the top panel holds focus, the help topic follows the shown tab. In all other
		/// cases it is the topic of the visualization editor itself.
		/// </summary>
		public string GetOnlineHelpUrl()
		{
			if (_bTopPanelActive)
			{
				if (IsTabPageShown(CompoundEditorTabPages.Interface))
					return ONLINE_HELP_INTERFACE_EDITOR;
				if (IsTabPageShown(CompoundEditorTabPages.Hotkeys))
					return ONLINE_HELP_HOTKEYS_CONFIGURATION;
				if (IsTabPageShown(CompoundEditorTabPages.VisualElemList))
					return ONLINE_HELP_ELEMENT_PROPERTIES;
			}
			return ONLINE_HELP_VISUALIZATION_EDITOR;
		}
		#endregion

		/// <summary>
		/// Answers UI Automation requests for the root object with a provider of this control's
		/// own. All other messages, including other `WM_GETOBJECT` requests, go to the base
		/// handler.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			 if (m.Msg == (int)Interop.WM.GETOBJECT
				&& m.LParam == new IntPtr((int)Interop.OBJID.UIAROOT))
				{
					m.Result = AutomationInteropProvider.ReturnRawElementProvider(
					this.Handle, m.WParam, m.LParam, Provider);
				}
				else
				{
					base.WndProc(ref m);
				}
			}

			/// <summary>
			/// The provider is created on first use and kept for the lifetime of the control, so
			/// repeated automation requests get the same instance.
			/// </summary>
			private UIAProvider Provider
			{
				get
				{
					if (_uiaProvider == null)
					{
						_uiaProvider = new UIAProvider(this);
					}
					return _uiaProvider;
				}
			}

			private UIAProvider _uiaProvider;
		}
}
