using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmClass
{
	/// <summary>
	/// The editor of an alarm class (or template): its notification actions, each with the alarm state transitions
	/// it reacts on. Actions are copied and pasted through the clipboard object of the notification actions.
	/// </summary>
	internal abstract class AbstractAlarmClassObjectEditorView : UserControl, IEditorView
	{
		private readonly ListBox _lbActions = new ListBox { Dock = DockStyle.Left, Width = 220 };
		private readonly CheckedListBox _clbTransitions = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
		private AlarmStateTransitionWrapper[] _transitions = new AlarmStateTransitionWrapper[0];
		private bool _bFilling;

		protected AbstractAlarmClassObjectEditorView()
		{
			Controls.Add(_clbTransitions);
			Controls.Add(_lbActions);
			_lbActions.SelectedIndexChanged += (s, e) => ShowTransitions();
			_clbTransitions.ItemCheck += (s, e) =>
			{
				if (!_bFilling)
					BeginInvoke(new Action(() => SetTransitionSelected(e.Index, e.NewValue == CheckState.Checked)));
			};
		}

		/// <summary>The resource name of the editor's icon.</summary>
		protected abstract string SmallIconName { get; }

		public Icon SmallIcon => APEnvironment.Engine.ResourceManager.GetIcon(GetType(), SmallIconName);

		public Control Control => this;

		public int ProjectHandle { get; private set; }

		public Guid ObjectGuid { get; private set; }

		/// <summary>The editor of the view's object (the host asks a view for it).</summary>
		public IEditor Editor => new ObjectEditor(ProjectHandle, ObjectGuid);

		internal IAlarmClassObject AlarmClassToRead => (IAlarmClassObject)APEnvironment.ObjectMgr.GetObjectToRead(ProjectHandle, ObjectGuid).Object;

		public void SetObject(int nProjectHandle, Guid objectGuid)
		{
			ProjectHandle = nProjectHandle;
			ObjectGuid = objectGuid;
			Fill();
		}

		private void Fill()
		{
			int iSelected = _lbActions.SelectedIndex;
			_lbActions.Items.Clear();
			foreach (IAlarmNotificationAction action in AlarmClassToRead.NotificationActions)
				_lbActions.Items.Add(action.ToString());
			if (_lbActions.Items.Count > 0)
				_lbActions.SelectedIndex = Math.Max(0, Math.Min(iSelected, _lbActions.Items.Count - 1));
			ShowTransitions();
		}

		private void ShowTransitions()
		{
			_bFilling = true;
			_clbTransitions.Items.Clear();
			int iAction = _lbActions.SelectedIndex;
			if (iAction >= 0)
			{
				IAlarmNotificationAction action = AlarmClassToRead.NotificationActions[iAction];
				_transitions = Enum.GetValues(typeof(AlarmStateTransition)).Cast<AlarmStateTransition>()
					.Select(t => new AlarmStateTransitionWrapper(t) { Selected = (action.StateTransitions & t) != 0 }).ToArray();
				foreach (AlarmStateTransitionWrapper wrapper in _transitions)
					_clbTransitions.Items.Add(wrapper.AlarmStateTransition, wrapper.Selected);
			}
			_bFilling = false;
		}

		/// <summary>Switches a state transition of the selected notification action on or off.</summary>
		internal void SetTransitionSelected(int iTransition, bool bSelected)
		{
			int iAction = _lbActions.SelectedIndex;
			if (iAction < 0)
				return;
			AlarmStateTransitionWrapper wrapper = (AlarmStateTransitionWrapper)_transitions[iTransition].Clone();
			wrapper.Selected = bSelected;
			Modify(alarmClass =>
			{
				IAlarmNotificationAction action = alarmClass.NotificationActions[iAction];
				action.StateTransitions = bSelected ? action.StateTransitions | wrapper.AlarmStateTransition : action.StateTransitions & ~wrapper.AlarmStateTransition;
			});
		}

		/// <summary>The selected notification actions as clipboard object.</summary>
		internal AlarmNotificationActionClipboardData CopySelectedActions()
		{
			if (_lbActions.SelectedIndex < 0)
				return null;
			return new AlarmNotificationActionClipboardData(new[] { AlarmClassToRead.NotificationActions[_lbActions.SelectedIndex] });
		}

		/// <summary>Adds copies of the notification actions of the clipboard object to the alarm class.</summary>
		internal void PasteActions(AlarmNotificationActionClipboardData data)
		{
			Modify(alarmClass => alarmClass.NotificationActions = alarmClass.NotificationActions.Concat(data.AlarmNotificationActions.Select(a => (IAlarmNotificationAction)a.Clone())).ToArray());
		}

		private void Modify(Action<IAlarmClassObject> change)
		{
			IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToModify(ProjectHandle, ObjectGuid);
			change((IAlarmClassObject)mo.Object);
			APEnvironment.ObjectMgr.SetObject(mo, true, null);
			Fill();
		}

		/// <summary>The frame shows the object's name over the view.</summary>
		public string Caption => Editor.GetObjectToRead().Name;

		/// <summary>The view's controls edit by their own keys; the frame's standard commands are not taken.</summary>
		public bool CanExecuteStandardCommand(Guid commandGuid) => false;

		public void ExecuteStandardCommand(Guid commandGuid)
		{
		}
	}
}
namespace PELTELOR.ElreVia.AlarmConfigurationEditors.DatabaseFileAlarmStorage.Export
{
	/// <summary>
	/// The settings of an export of the alarm storage database, as the export dialog edits them.
	/// </summary>
	internal sealed class AlarmStorageExportConfigModel
	{
		internal string ExportFile { get; set; }
		internal long TimestampFrom { get; set; }
		internal long TimestampTo { get; set; }
		internal string Separator { get; set; }
		internal bool ExportAll { get; set; }
		internal bool SortAscending { get; set; }
		internal string Language { get; set; }
		internal bool FormattedOutput { get; set; }
		internal string RealFormat { get; set; }
		internal string DateFormat { get; set; }
		internal string TimeFormat { get; set; }
		internal bool LocalTime { get; set; }
	}
}
