/*
 * Provides a document-docked editor view for one PID control object, identified by the project
 * handle and object GUID given to SetObject. It fetches the object from the object manager on
 * demand, either for reading or for modifying, and keeps it in _metaObject. Save writes the object
 * back. GetObjectToModify suspends modification prevention for the object, and Save resumes it.
 * The embedded control shows the online indicator and receives selection requests.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.OnlineUI;
using System;
using System.Drawing;
using System.Globalization;

namespace Veltebex.PIDControl
{
	[TypeGuid(PIDControlGuid)]
	public class PIDControlEditor : IEditorView, IEditor, IHasOnlineMode2
	{
		public const string PIDControlGuid = "afe62232-67d4-4dae-b305-c89500f36950";
		private PIDControlEditorControl _control;
		/// <summary>
		/// Stays -1 until SetObject supplies the real handle.
		/// </summary>
		private int _projectHandle = -1;
		private Guid _objectGuid;
		/// <summary>
		/// One cache is shared by the read and modify paths; Reload and Save clear it so the next
		/// access fetches again.
		/// </summary>
		private IMetaObject _metaObject;
		private OnlineState _onlineState;

		public PIDControlEditor()
		{
			_control = new PIDControlEditorControl(this);
		}

		public IEditor Editor => this;

		public string Caption
		{
			get
			{
				IMetaObject metaObject = GetObjectToRead();
				if (metaObject != null)
					return string.Format(CultureInfo.InvariantCulture, "{0} - {1}", metaObject.Name, Properties.Resources.PIDControlEditorView_Text);
				return Properties.Resources.PIDControlEditorView_Text;
			}
		}

		public System.Windows.Forms.Control Control => _control;

		public DockingPosition DefaultDockingPosition => DockingPosition.Document;

		public DockingPosition PossibleDockingPositions => DockingPosition.Document;

		public string Description => Caption;

		public System.Windows.Forms.Control[] Panes => null;

		public Icon LargeIcon => SmallIcon;

		public Icon SmallIcon => Properties.Resources.PidControl;

		public Guid ObjectGuid => _objectGuid;

		public int ProjectHandle => _projectHandle;

		public OnlineState OnlineState
		{
			get => _onlineState;
			set
			{
				_onlineState = value;
				// Online means the state names a non-empty application GUID.
				_control.OnlineIndicator = !value.OnlineApplication.Equals(Guid.Empty);
				AP.Deps.Engine.Frame.UpdateCaption(this);
			}
		}

		/// <summary>
		/// Positions are never ordered: every pair compares equal.
		/// </summary>
		public int ComparePositions(long nPosition1, long nPosition2)
		{
			return 0;
		}

		public void GetSelection(out long nPosition, out int nLength)
		{
			// Position -1 with length 0 reports that nothing is selected.
			nPosition = -1;
			nLength = 0;
		}

		public void Mark(long nPosition, int nLength, object tag)
		{
		}

		public void Select(long nPosition, int nLength)
		{
			_control.Select(nPosition, nLength);
		}

		public void UnmarkAll(object tag)
		{
		}

		public bool CanExecuteStandardCommand(Guid commandGuid)
		{
			return false;
		}

		public void ExecuteStandardCommand(Guid commandGuid)
		{
		}

		public IMetaObject GetObjectToModify()
		{
			try
			{
				// Suspension happens on every call, even when the cached object is already
				// writable.
				AP.Deps.PreventObjectModification.Suspend(ObjectGuid);
				// A cached read-only object is replaced by a writable one, while a writable one is
				// reused.
				if (_metaObject == null || !_metaObject.IsToModify)
				{
					if (AP.Deps.ObjectMgr.ExistsObject(_projectHandle, _objectGuid))
						_metaObject = AP.Deps.ObjectMgr.GetObjectToModify(_projectHandle, _objectGuid);
				}
				return _metaObject;
			}
			catch (_3S.ElreVia.UserManagement.PermissionNotGrantedException)
			{
				// A permission denial gives the caller null instead of an exception.
				return null;
			}
		}

		public IMetaObject GetObjectToRead()
		{
			// Any cached object satisfies a read, including one fetched for modification.
			if (_metaObject == null)
			{
				if (AP.Deps.ObjectMgr.ExistsObject(_projectHandle, _objectGuid))
					_metaObject = AP.Deps.ObjectMgr.GetObjectToRead(_projectHandle, _objectGuid);
			}
			return _metaObject;
		}

		public void Reload()
		{
			_metaObject = null;
			_control.Reload();
		}

		public void Save(bool bCommit)
		{
			// Only a writable cached object is saved; otherwise nothing is written and prevention
			// is not resumed.
			if (_metaObject != null && _metaObject.IsToModify)
			{
				(_metaObject.Object as PIDControlObject).GetLanguageModel();
				AP.Deps.ObjectMgr.SetObject(_metaObject, bCommit, this);
				_metaObject = null;
				AP.Deps.PreventObjectModification.Resume(ObjectGuid);
			}
		}

		public void SetObject(int projectHandle, Guid objectGuid)
		{
			_projectHandle = projectHandle;
			_objectGuid = objectGuid;
		}

		public bool SelectOnlineState(IOnlineUIServices uiServices, out OnlineState onlineState)
		{
			return uiServices.SelectOnlineState(_projectHandle, _objectGuid, out onlineState);
		}

		public bool NotifyOnly()
		{
			return true;
		}

		public override bool Equals(object obj)
		{
			if (obj != null && GetType() == obj.GetType())
			{
				PIDControlEditor editor = (PIDControlEditor)obj;
				// Equality depends only on the project and object targeted, not on cache or online
				// state.
				return _projectHandle == editor._projectHandle && _objectGuid == editor._objectGuid;
			}
			return false;
		}
	}
}
