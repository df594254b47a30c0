/*
 * Hosts a three-tab editor for a style model and routes undo, redo and other standard commands.
 * StyleControl builds the General, Style Properties and Localization pages, gives each page's
 * display control the same model, and sends every edit through PerformUndoAction, so one undo
 * manager records it and the model's modified flag follows the manager's dirty state. Deferred
 * page actions run after a standalone action or the outermost compound action, and before pages
 * end an update batch. Two renderers paint cell backgrounds through RendererHelp, and ActionLogger
 * traces edits when a command-line switch is present.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Controls.Controls;
using TD.SandDock;
using TabControl = TD.SandDock.TabControl;
using TabPage = TD.SandDock.TabPage;


namespace PELTELOR.ElreVia.VisualStyles.Editor
{
	#region StyleControl
	[TypeGuid("{E5A4A9F3-449E-41d6-BC76-7766FE97E319}")]
	public class StyleControl : UserControl, IStyleContentControl2
	{
		private TabControl _tabControl;
		private TabPage _tpGeneral;
		private TabPage _tpStyle;
		private TabPage _tpStrings;
		/// <summary>
		/// Stored by SetInitiallyFocusedPage and read once in the Load handler, so it only takes
		/// effect if it is set before the control loads.
		/// </summary>
		private StyleContentPageFocus _focusOverride;
		private StyleModel _model;
		private System.ComponentModel.IContainer components;
		private ActionLogger _actionsLogger = new ActionLogger();
		/// <summary>
		/// Holds the undoable actions for the current model only; it is cleared whenever the model
		/// is replaced or base styles are re-resolved.
		/// </summary>
		private IUndoManager _undoManager = APEnvironment.CreateUndoMgr();

		#region initialize

		public StyleControl()
		{
			InitializeComponent();
			InitializeTabControlGeneral();
		}

		private void StyleControl_Load(object sender, EventArgs e)
		{
			// A focus value other than the three handled here falls through to restoring the tab
			// index saved by OnSelectedPageChanged.
			switch (_focusOverride)
			{
				case StyleContentPageFocus.General:
					SelectedPageType = StyleControlPageType.General;
					return;
				case StyleContentPageFocus.StyleProperties:
					SelectedPageType = StyleControlPageType.StyleEntries;
					return;
				case StyleContentPageFocus.Localization:
					SelectedPageType = StyleControlPageType.Strings;
					return;
			}

			// automatic selection, either done before or last tab idx saved
			if (EditorOptions.LastSelectedTabIndex >= 0 && EditorOptions.LastSelectedTabIndex < _tabControl.TabPages.Count)
			{
				// The bounds check drops a saved index that no longer fits; with three pages, a
				// saved 3 or -1 is ignored and the default page stays selected.
				_tabControl.SelectedIndex = EditorOptions.LastSelectedTabIndex;
			}
		}

		/// <summary>
		/// Pages are added in a fixed order, so General is index 0, Style Properties 1 and
		/// Localization 2; the saved LastSelectedTabIndex depends on that order.
		/// </summary>
		private void InitializeTabControlGeneral()
		{
			_tabControl = new TabControl();
			_tabControl.Renderer = new TD.SandDock.Rendering.WhidbeyRenderer();
			_tabControl.TabLayout = TabLayout.SingleLineFixed;
			_tabControl.Dock = DockStyle.Fill;

			// general page
			_tpGeneral = new TabPage();
			_tpGeneral.Text = Resources.Strings.General;
			_tpGeneral.BackColor = System.Drawing.SystemColors.Control;
			StyleControlGeneral controlGeneral = new StyleControlGeneral(this);
			_tpGeneral.Controls.Add(controlGeneral);
			controlGeneral.Dock = DockStyle.Fill;
			_tabControl.TabPages.Add(_tpGeneral);

			// style entries tab
			_tpStyle = new TabPage();
			_tpStyle.Text = Resources.Strings.StyleProperties;
			StyleControlStyles controlStyle = new StyleControlStyles(this);
			_tpStyle.Controls.Add(controlStyle);
			controlStyle.Dock = DockStyle.Fill;
			_tabControl.TabPages.Add(_tpStyle);

			// strings tab
			_tpStrings = new TabPage();
			_tpStrings.Text = Resources.Strings.Localization;
			StyleControlLocalization controlStrings = new StyleControlLocalization(this);
			_tpStrings.Controls.Add(controlStrings);
			controlStrings.Dock = DockStyle.Fill;
			_tabControl.TabPages.Add(_tpStrings);

			// set to window
			Controls.Add(_tabControl);

			// on tab switch, store last selection
			_tabControl.SelectedPageChanged += OnSelectedPageChanged;
		}

		/// <summary>
		/// Fires for every selection change, including the one made by the Load handler, so a
		/// forced focus is also saved as the last tab.
		/// </summary>
		private void OnSelectedPageChanged(object sender, EventArgs e)
		{
			EditorOptions.LastSelectedTabIndex = _tabControl.SelectedIndex;
		}
		#endregion

		#region IStyleContentControl implementation

		/// <summary>
		/// A null model is accepted and unbinds every page. Any other implementation throws before
		/// any state changes. The old model is detached first so its events stop reaching this
		/// control.
		/// </summary>
		public void SetModel(IStyleContentModel model)
		{
			StyleModel styleModel = model as StyleModel;
			if (model != null && styleModel == null)
			{
				throw new System.ArgumentException("Unexpected implementation of IStyleContentModel", "model");
			}

			DetachFromModel(_model);
			_undoManager.Clear();
			_model = styleModel;
			AttachToModel(_model);
			foreach (TabPage page in _tabControl.TabPages)
			{
				IStyleModelDisplayControl styleControl = GetStyleControlFromTab(page);
				// Tab pages with no display control are skipped.
				styleControl?.SetModel(styleModel);
			}
		}

		public Control Control
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Undo and redo are answered by this control's own undo manager. Every other command is
		/// delegated to the selected page's display control, and is false when there is none.
		/// </summary>
		public Boolean CanExecuteStandardCommand(Guid commandGuid)
		{
			if (commandGuid == Guids.EditRedo)
			{
				return _undoManager.CanRedo;
			}
			else if (commandGuid == Guids.EditUndo)
			{
				return _undoManager.CanUndo;
			}
			else
			{
				IStyleModelDisplayControl styleControl = GetSelectedStyleControl();
				return styleControl != null && styleControl.CanExecuteStandardCommand(commandGuid);
			}
		}

		public void ExecuteStandardCommand(Guid commandGuid)
		{
			if (commandGuid == Guids.EditRedo)
			{
				// Every page is put into update mode before the undo manager replays. The finally
				// block always ends the update, even if Redo throws.
				try
				{
					_actionsLogger.LogRedo();
					BeginUpdate();
					_undoManager.Redo();
					CheckModified();
				}
				finally
				{
					EndUpdate();
				}
			}
			else if (commandGuid == Guids.EditUndo)
			{
				try
				{
					_actionsLogger.LogUndo();
					BeginUpdate();
					_undoManager.Undo();
					CheckModified();
				}
				finally
				{
					EndUpdate();
				}
			}
			else
			{
				IStyleModelDisplayControl styleControl = GetSelectedStyleControl();
				if (styleControl != null)
				{
					styleControl.ExecuteStandardCommand(commandGuid);
				}
			}
		}

		/// <summary>
		/// Pairs with BeginUpdate and is only called from the finally blocks of undo and redo, so
		/// every page leaves update mode.
		/// </summary>
		private void EndUpdate()
		{
			ExecuteOptionalDeferredActions();
			// since end update can trigger further DataModel changes, defer happens earlier...
			ForEachStyleModelControl<IStyleModelDisplayControl>(control => control.EndUpdate());
		}

		private void BeginUpdate()
		{
			ForEachStyleModelControl<IStyleModelDisplayControl>(control => control.BeginUpdate());
		}

		/// <summary>
		/// Only direct children of each tab page are tested, not nested controls. Each child that
		/// implements T gets the action once.
		/// </summary>
		private void ForEachStyleModelControl<T>(Action<T> action) where T : class
		{
			foreach (object obj in _tabControl.TabPages)
			{
				TabPage tab = obj as TabPage;
				foreach (object innerObj in tab.Controls)
				{
					Control innerControl = innerObj as Control;
					T styleControl = innerControl as T;
					if (styleControl != null)
					{
						action.Invoke(styleControl);
					}
				}
			}
		}

		private void ExecuteOptionalDeferredActions()
		{
			ForEachStyleModelControl<IStyleModelDisplayControl>(control => control.ExecuteOptionalDeferredActions());
		}

		/// <summary>
		/// action.Redo performs the edit for the first time and its result goes back to the caller.
		/// If it throws, the exception propagates before AddAction, so nothing is recorded. Inside
		/// a compound action, deferred work waits until the outermost EndCompoundAction.
		/// </summary>
		internal object PerformUndoAction(IUndoableAction action)
		{
			_actionsLogger.LogActionExecution(action);
			object result = action.Redo();
			_undoManager.AddAction(action);
			if (!_undoManager.InCompoundAction) ExecuteOptionalDeferredActions();
			CheckModified();
			return result;
		}

		/// <summary>
		/// Must be paired with EndCompoundAction. The logger's indentation grows one level per call
		/// so nested compounds are visible in the trace.
		/// </summary>
		internal void BeginCompoundAction()
		{
			_actionsLogger.LogBeginCompound();
			_undoManager.BeginCompoundAction("");
		}

		internal void EndCompoundAction()
		{
			_actionsLogger.LogEndCompound();
			_undoManager.EndCompoundAction();
			// Nesting is allowed. After Begin, Begin, End the manager is still in a compound
			// action, so deferred actions and the modified check wait for the second End.
			if (!_undoManager.InCompoundAction)
			{
				ExecuteOptionalDeferredActions();
				CheckModified();
			}
		}

		private void CheckModified()
		{
			// Requires a non-null model. The flag mirrors the undo manager's Dirty state, whose
			// save point is reset by OnModelSaved, so undoing back to the saved state can clear
			// the modified flag.
			_model.SetModified(_undoManager.Dirty);
		}

		internal StyleControlPageType SelectedPageType
		{
			get
			{
				if (_tabControl.SelectedPage == _tpGeneral)
				{
					return StyleControlPageType.General;
				}
				else if (_tabControl.SelectedPage == _tpStyle)
				{
					return StyleControlPageType.StyleEntries;
				}
				// Any page other than General and Style Properties, including no selection, reads
				// as Strings.
				return StyleControlPageType.Strings;
			}
			set
			{
				if (value == StyleControlPageType.General)
				{
					_tabControl.SelectedPage = _tpGeneral;
				}
				else if (value == StyleControlPageType.StyleEntries)
				{
					_tabControl.SelectedPage = _tpStyle;
				}
				else
				{
					// Any value other than General or StyleEntries selects the Localization page.
					_tabControl.SelectedPage = _tpStrings;
				}
			}
		}

		internal StyleDataModel DataModel
		{
			get
			{
				return _model.DataModel;
			}
		}

		internal void ClearUndoHistory()
		{
			_undoManager.Clear();
		}

		protected override void OnHandleDestroyed(System.EventArgs e)
		{
			base.OnHandleDestroyed(e);
			// Unsubscribes from the model's events once the window handle is gone.
			DetachFromModel(_model);
		}

		private void AttachToModel(StyleModel model)
		{
			if (model != null)
			{
				model.Saved += OnModelSaved;
				model.InformationalProfileChanged += OnInformationalProfileChanged;
			}
		}

		private void DetachFromModel(StyleModel model)
		{
			if (model != null)
			{
				model.Saved -= OnModelSaved;
				model.InformationalProfileChanged -= OnInformationalProfileChanged;
			}
		}

		private void OnInformationalProfileChanged(object sender, EventArgs e)
		{
			ForEachStyleModelControl<IStyleModelDisplayControlNotifyInformationalProfileChange>(
				control => control.OnInformationalProfileChanged());
		}

		private void OnModelSaved(object sender, EventArgs e)
		{
			_undoManager.SetSavePoint();
		}
		#endregion

		#region code for specific pages etc

		private IStyleModelDisplayControl GetSelectedStyleControl()
		{
			if (_tabControl.SelectedPage != null)
			{
				// Returns null when no page is selected, which callers treat as "no command
				// available".
				return GetStyleControlFromTab(_tabControl.SelectedPage);
			}
			return null;
		}

		private IStyleModelDisplayControl GetStyleControlFromTab(TabPage tab)
		{
			// Returns the first child of the page that implements IStyleModelDisplayControl, or
			// null if none does.
			foreach (object obj in tab.Controls)
			{
				IStyleModelDisplayControl styleControl = obj as IStyleModelDisplayControl;
				if (styleControl != null)
				{
					return styleControl;
				}
			}
			return null;
		}
		#endregion

		#region external is focused
		public void SetInitiallyFocusedPage(StyleContentPageFocus pageFocus)
		{
			_focusOverride = pageFocus;
		}
		#endregion

		#region base style handling

		/// <summary>
		/// Clears undo history on the primary thread, re-resolves base styles, then re-binds only
		/// the style and localization pages to the same model; the General page is not re-bound.
		/// The finally block restores the default cursor even if resolution throws.
		/// </summary>
		internal void TriggerBaseStyleChanged()
		{
			try
			{
				Cursor = Cursors.WaitCursor;

				// clear undo history
				APEnvironment.Engine.InvokeInPrimaryThread(new Action(ClearUndoHistory), null, true);

				_model.DataModel.ResolveBaseStyles();
				GetStyleControlFromTab(_tpStyle).SetModel(_model);
				GetStyleControlFromTab(_tpStrings).SetModel(_model);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}
		#endregion

		#region designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StyleControl));
			this.SuspendLayout();
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Name = "StyleControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.StyleControl_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
	#endregion

	#region BaseStyleAwareLocalizationRenderer
	internal class BaseStyleAwareLocalizationRenderer : LabelTreeTableViewRenderer
	{
		/// <summary>
		/// True only while DrawCell paints the background itself. Other calls to GetBackColorBrush,
		/// such as from base.DrawCell, get a transparent brush, so the background is not painted
		/// over.
		/// </summary>
		bool _realBackground;
		internal BaseStyleAwareLocalizationRenderer()
			: base(true)
		{
		}

		protected override System.Drawing.Brush GetBackColorBrush(TreeTableViewNode node, int nColumnIndex)
		{
			if (_realBackground)
			{
				return RendererHelp.GetBackColorBrushLocalization(node, nColumnIndex, () => base.GetBackColorBrush(node, nColumnIndex));
			}
			return new System.Drawing.SolidBrush(System.Drawing.Color.Transparent);
		}

		public override void DrawCell(TreeTableViewNode node, int nColumnIndex, System.Drawing.Graphics g)
		{
			try
			{
				// The flag is reset in finally before base.DrawCell runs, so the base drawing sees
				// the transparent brush.
				_realBackground = true;
				using (System.Drawing.Brush backBrush = GetBackColorBrush(node, nColumnIndex))
				{
					RendererHelp.DrawCellBackground(node, nColumnIndex, g, backBrush);
				}
			}
			finally
			{
				_realBackground = false;
			}
			base.DrawCell(node, nColumnIndex, g);
		}
	}
	#endregion

	#region BaseStyleAwareIconLabelRenderer
	internal class BaseStyleAwareIconLabelRenderer : IconLabelTreeTableViewRenderer
	{
		/// <summary>
		/// Same role as in the localization renderer, but the real brush comes from the styles
		/// helper.
		/// </summary>
		bool _realBackground;
		internal BaseStyleAwareIconLabelRenderer()
			: base(true)
		{
		}

		protected override System.Drawing.Brush GetBackColorBrush(TreeTableViewNode node, int nColumnIndex)
		{
			if (_realBackground)
			{
				return RendererHelp.GetBackColorBrushStyles(node, nColumnIndex, false, () => base.GetBackColorBrush(node, nColumnIndex));
			}
			return new System.Drawing.SolidBrush(System.Drawing.Color.Transparent);
		}

		public override void DrawCell(TreeTableViewNode node, int nColumnIndex, System.Drawing.Graphics g)
		{
			try
			{
				// Same sequence as the localization renderer: real background first, then base
				// drawing over a transparent brush.
				_realBackground = true;
				using (System.Drawing.Brush backBrush = GetBackColorBrush(node, nColumnIndex))
				{
					RendererHelp.DrawCellBackground(node, nColumnIndex, g, backBrush);
				}
			}
			finally
			{
				_realBackground = false;
			}
			base.DrawCell(node, nColumnIndex, g);
		}
	}
	#endregion

	#region ActionLogger
	internal class ActionLogger
	{
		/// <summary>
		/// The command-line switch is checked once, on the first Log call, and the result is kept
		/// for the process.
		/// </summary>
		static readonly Lazy<bool> s_bActive =
			new Lazy<bool>(()=>APEnvironment.Engine.CommandLineManager.HasSwitch("styleseditoractiondebuglog"));

		/// <summary>
		/// Counts compound nesting and changes even when logging is inactive, so depth stays
		/// correct if entries are traced.
		/// </summary>
		int _indentation;

		internal void LogActionExecution(IUndoableAction action)
		{
			Log($"{action.GetType().Name} ({action.Description})");
		}

		internal void LogBeginCompound()
		{
			Log("Compound action");
			_indentation++;
		}

		internal void LogEndCompound()
		{
			// Writes no entry; it only ends the indentation level opened by LogBeginCompound.
			_indentation--;
		}

		internal void LogUndo()
		{
			Log("Undo");
		}

		internal void LogRedo()
		{
			Log("Redo");
		}

		void Log(string st)
		{
			if (!s_bActive.Value)
				return;

			// One space per open compound level; inside two nested compounds an entry is prefixed
			// by two spaces.
			for (int i = 0; i < _indentation; i++) Trace.Write(" ");
			Trace.WriteLine(st);
		}
	}
	#endregion
}
