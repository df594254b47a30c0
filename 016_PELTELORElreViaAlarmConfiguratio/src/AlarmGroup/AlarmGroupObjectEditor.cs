using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Actions;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Actions.Alarm;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.TableModels;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Textlist;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.TextList;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup
{
	/// <summary>
	/// What the alarm group editor's actions work on.
	/// </summary>
	internal interface IAlarmGroupObjectModel
	{
		IAlarmGroupObject AlarmGroupObjectToModify { get; }
		TextListAdapter TextListAdapter { get; set; }
		AlarmTreeTableModel AlarmTreeTableModel { get; }
		IUniqueIdGenerator AlarmIDGenerator { get; }
		long[] AlreadyUsedAlarmIDs { get; }
		void SelectedAlarmsChanged(int[] selection);
	}

	/// <summary>
	/// The view of the alarm group editor as its actions tell it about changes.
	/// </summary>
	internal interface IAlarmGroupObjectEditorModelListener
	{
		void StorageObjectChanged(IAlarmStorageObject storage);
		void StorageObjectNotFound(string stStorageName);
		void DeactivationChanged(string stDeactivation);
		void SetTextListName(TextListAdapter textListAdapter);
		void SetTableModel(AlarmTreeTableModel model);
		void BeginUpdate(AlarmTreeTableModel model);
		void EndUpdate(AlarmTreeTableModel model);
	}

	/// <summary>
	/// The controller of the alarm group editor: it reads the alarm group from the object manager, keeps the alarm
	/// table and the alarm ids, and carries out the editor's changes as undoable actions.
	/// </summary>
	internal sealed class AlarmGroupObjectEditorController : IAlarmGroupObjectModel
	{
		private readonly IAlarmGroupObjectEditorModelListener _listener;
		private readonly IUndoManager _undoManager = APEnvironment.CreateUndoMgr();
		private readonly IUniqueIdGenerator _idGenerator = new LocalUniqueIdGenerator();
		private int _nProjectHandle;
		private Guid _objectGuid;
		private int[] _selection = new int[0];

		internal AlarmGroupObjectEditorController(IAlarmGroupObjectEditorModelListener listener)
		{
			_listener = listener;
		}

		internal IUndoManager UndoManager => _undoManager;

		internal void SetObject(int nProjectHandle, Guid objectGuid)
		{
			_nProjectHandle = nProjectHandle;
			_objectGuid = objectGuid;
			_undoManager.Clear();
			TextListAdapter = new DefaultTextListAdapter(TextListOf(AlarmGroupObjectToRead));
			CreateAlarmsTableModel(AlarmGroupObjectToRead.Alarms);
			_listener.DeactivationChanged(AlarmGroupObjectToRead.Deactivation);
			_listener.SetTextListName(TextListAdapter);
			_listener.StorageObjectChanged(AlarmGroupObjectToRead.AlarmStorage);
		}

		private static ITextListObject TextListOf(IAlarmGroupObject group)
		{
			try
			{
				return group.TextList;
			}
			catch (TextListNotFoundException)
			{
				return null;
			}
		}

		public IAlarmGroupObject AlarmGroupObjectToRead => (IAlarmGroupObject)APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, _objectGuid).Object;

		public IAlarmGroupObject AlarmGroupObjectToModify => (IAlarmGroupObject)APEnvironment.ObjectMgr.GetObjectToModify(_nProjectHandle, _objectGuid).Object;

		public TextListAdapter TextListAdapter { get; set; }

		public AlarmTreeTableModel AlarmTreeTableModel { get; private set; }

		public IUniqueIdGenerator AlarmIDGenerator => _idGenerator;

		public long[] AlreadyUsedAlarmIDs
		{
			get
			{
				return (AlarmGroupObjectToRead.Alarms ?? new IAlarm[0]).Where(a => Common.Utils.IsValidAlarmID(a.ID)).Select(a => long.Parse(a.ID)).ToArray();
			}
		}

		internal int[] Selection => _selection;

		public void SelectedAlarmsChanged(int[] selection)
		{
			_selection = selection ?? new int[0];
		}

		/// <summary>The alarm classes of the project, for import by name.</summary>
		internal IAlarmClassObject[] AlarmClasses
		{
			get
			{
				return APEnvironment.ObjectMgr.GetAllObjects(_nProjectHandle).Select(m => m.Object).OfType<IAlarmClassObject>().ToArray();
			}
		}

		/// <summary>Builds the alarm table anew from the alarms and gives the ids in use to the id generator.</summary>
		internal void CreateAlarmsTableModel(IAlarm[] alarms)
		{
			AlarmTreeTableModel model = new AlarmTreeTableModel { TextListAdapter = TextListAdapter, ProjectHandle = _nProjectHandle };
			int iRow = 0;
			foreach (IAlarm alarm in alarms ?? new IAlarm[0])
				model.InsertRow(new AlarmTreeTableNode(model, _listener) { Alarm = alarm }, iRow++);
			AlarmTreeTableModel = model;
			_idGenerator.Reset();
			_idGenerator.RestoreFromString("-1");
			foreach (long lID in AlreadyUsedAlarmIDs)
				_idGenerator.Use(lID);
			_listener.SetTableModel(model);
		}

		internal void PerformAction(IUndoableAction action)
		{
			action.Redo();
			_undoManager.AddAction(action);
		}

		internal void ChangeDeactivation(string stDeactivation)
		{
			PerformAction(new ChangeDeactivationAction(AlarmGroupObjectToRead.Deactivation, stDeactivation, this, _listener));
		}

		internal void ChangeTextList(ITextListObject textList)
		{
			PerformAction(new ChangeTextListAction(TextListOf(AlarmGroupObjectToRead), textList, this, _listener));
		}

		internal void ChangeAlarmStorage(IAlarmStorageObject storage)
		{
			PerformAction(new ChangeAlarmStorageAction(AlarmGroupObjectToRead.AlarmStorage, storage, this, _listener));
		}

		/// <summary>Adds alarms behind the selected row (or at the end), with new ids.</summary>
		internal void InsertAlarms(IAlarm[] alarms)
		{
			int iPosition = _selection.Length == 1 ? _selection[0] + 1 : AlarmTreeTableModel.RowCount;
			PerformAction(new InsertAlarmTreeTableNodeAction(alarms, iPosition, _selection.Length == 1, true, this, _listener));
		}

		internal void DeleteSelectedAlarms()
		{
			int[] selection = _selection.OrderBy(i => i).ToArray();
			PerformAction(new DeleteAlarmTreeTableNodeAction(selection, selection.Select(i => AlarmTreeTableModel.GetRow(i)).ToArray(), this, _listener));
		}

		/// <summary>
		/// Takes over imported alarms: an alarm whose id the group has already replaces that alarm, the others are
		/// added at the end. The texts of the imported text list (in its dump form) go into the group's text list.
		/// </summary>
		internal void ImportAlarms(IAlarm[] alarms, string stALIX)
		{
			ITextListObject imported = APEnvironment.CreateTextListObject();
			imported.ReadDump(new StringReader(stALIX));
			HashSet<string> importedIds = new HashSet<string>(alarms.Select(a => a.ID));
			int[] replaced = Enumerable.Range(0, AlarmTreeTableModel.RowCount).Where(i => importedIds.Contains(AlarmTreeTableModel.GetRow(i).Alarm.ID)).ToArray();
			_undoManager.BeginCompoundAction("Import alarms");
			try
			{
				if (replaced.Length > 0)
					PerformAction(new DeleteAlarmTreeTableNodeAction(replaced, replaced.Select(i => AlarmTreeTableModel.GetRow(i)).ToArray(), this, _listener));
				PerformAction(new InsertAlarmTreeTableNodeAction(alarms, AlarmTreeTableModel.RowCount, false, false, this, _listener));
				for (int i = 0; i < imported.RowCount; i++)
				{
					ITextListRow row = imported.GetTextListRowAt(i);
					TextListAdapter.SetText(row.ID, row.Default);
					for (int l = 0; l < imported.Languages.Count; l++)
						TextListAdapter.SetText(row.ID, (string)imported.Languages[l], row.LanguageTexts[l] as string);
				}
			}
			finally
			{
				_undoManager.EndCompoundAction();
			}
		}
	}

	/// <summary>
	/// The alarm group editor: the deactivation expression, the text list and storage of the group, and the table of
	/// its alarms.
	/// </summary>
	internal sealed class AlarmGroupObjectEditorView : UserControl, IEditorView, IAlarmGroupObjectEditorModelListener
	{
		private readonly TextBox _tbDeactivation = new TextBox { Dock = DockStyle.Fill };
		private readonly Label _lblTextList = new Label { AutoSize = true };
		private readonly Label _lblStorage = new Label { AutoSize = true };
		private readonly TreeTableView _alarms = new TreeTableView { Dock = DockStyle.Fill };
		private readonly AlarmGroupObjectEditorController _controller;
		private int _iUpdate;

		internal AlarmGroupObjectEditorView()
		{
			_controller = new AlarmGroupObjectEditorController(this);
			TableLayoutPanel head = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true };
			head.Controls.Add(new Label { Text = "Deactivation", AutoSize = true });
			head.Controls.Add(_tbDeactivation);
			head.Controls.Add(new Label { Text = "Text list", AutoSize = true });
			head.Controls.Add(_lblTextList);
			head.Controls.Add(new Label { Text = "Alarm storage", AutoSize = true });
			head.Controls.Add(_lblStorage);
			Controls.Add(_alarms);
			Controls.Add(head);
			_tbDeactivation.Validated += (s, e) =>
			{
				if (_tbDeactivation.Text != (_controller.AlarmGroupObjectToRead.Deactivation ?? string.Empty))
					_controller.ChangeDeactivation(_tbDeactivation.Text);
			};
			_alarms.SelectionChanged += (s, e) =>
			{
				int iRow = _alarms.SelectedModelNode == null ? -1 : _alarms.Model.Sentinel.GetIndex(_alarms.SelectedModelNode);
				_controller.SelectedAlarmsChanged(iRow < 0 ? new int[0] : new[] { iRow });
			};
		}

		public object GetController() => _controller;

		public Control Control => this;

		public int ProjectHandle { get; private set; }

		public Guid ObjectGuid { get; private set; }

		/// <summary>The editor of the view's object (the host asks a view for it).</summary>
		public IEditor Editor => new ObjectEditor(ProjectHandle, ObjectGuid);

		public void SetObject(int nProjectHandle, Guid objectGuid)
		{
			ProjectHandle = nProjectHandle;
			ObjectGuid = objectGuid;
			_controller.SetObject(nProjectHandle, objectGuid);
		}

		public void StorageObjectChanged(IAlarmStorageObject storage) => _lblStorage.Text = storage == null ? "(none)" : ((IObject)storage).MetaObject.Name;

		public void StorageObjectNotFound(string stStorageName)
		{
			if (stStorageName != null)
				_lblStorage.Text = stStorageName + " (not found)";
		}

		public void DeactivationChanged(string stDeactivation) => _tbDeactivation.Text = stDeactivation ?? string.Empty;

		public void SetTextListName(TextListAdapter textListAdapter) => _lblTextList.Text = textListAdapter.Name;

		public void SetTableModel(AlarmTreeTableModel model)
		{
			model.TextListAdapter = _controller.TextListAdapter;
			_alarms.Model = model;
		}

		public void BeginUpdate(AlarmTreeTableModel model)
		{
			if (_iUpdate++ == 0)
				_alarms.BeginUpdate();
		}

		public void EndUpdate(AlarmTreeTableModel model)
		{
			if (--_iUpdate == 0)
				_alarms.EndUpdate();
		}

		/// <summary>The frame shows the object's name over the view.</summary>
		public string Caption => Editor.GetObjectToRead().Name;

		/// <summary>The view's controls edit by their own keys; the frame's standard commands are not taken.</summary>
		public bool CanExecuteStandardCommand(Guid commandGuid) => false;

		public void ExecuteStandardCommand(Guid commandGuid)
		{
		}
	}

	/// <summary>
	/// Editor view factory for alarm group objects: the frame opens the alarm group editor through it.
	/// </summary>
	[TypeGuid("{181F0390-3C96-4BF9-BE5C-F0A32E490934}")]
	internal sealed class AlarmGroupObjectViewFactory : IModelessEditorViewFactory
	{
		public IEditorView Create() => new AlarmGroupObjectEditorView();

		public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes) => typeof(IAlarmGroupObject).IsAssignableFrom(objectType);

		public System.Drawing.Icon LargeIcon => SmallIcon;

		public string Description => "Editor for alarm groups";

		public string Name => "Alarm group";

		public System.Drawing.Icon SmallIcon => APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.AlarmConfigurationObjects.Resources.AlarmSmall.ico");
	}
}
