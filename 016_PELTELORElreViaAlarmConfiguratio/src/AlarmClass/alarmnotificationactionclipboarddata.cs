/*
 * Clipboard payload that carries an array of alarm notification actions under the format keyword.
 * Storage uses only the private object[] property tagged with that keyword, which converts between
 * the typed array and a plain object array when saving and loading. Copies are made deep.
 */
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.AlarmConfigurationEditors.Common;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Storage;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmClass
{
	[TypeGuid("{427D62A5-53A5-4564-A612-22229BD81784}")]
	[StorageVersion("3.4.3.0")]
	public class AlarmNotificationActionClipboardData : GenericObject2
												, IClipboardData
												, IArchivable
	{
		public const string KEYWORD = "AlarmNotificationActions";

		/// <summary>
		/// Parameterless constructor for the storage layer, which then fills the array through
		/// AlarmNotificationActionsToStore's setter.
		/// </summary>
		public AlarmNotificationActionClipboardData()
		{
		}

		internal AlarmNotificationActionClipboardData(IAlarmNotificationAction[] alarmNotificationActions)
		{
			_alarmNotificationActions = alarmNotificationActions;
		}

		internal IAlarmNotificationAction[] AlarmNotificationActions
		{
			get { return _alarmNotificationActions; }
		}

		/// <summary>
		/// Deep duplication means each action is duplicated along with the array, not just its
		/// reference.
		/// </summary>
		[DefaultSerialization(KEYWORD)]
		[StorageVersion("3.4.3.0")]
		[DefaultDuplication(DuplicationMethod.Deep)]
		private object[] AlarmNotificationActionsToStore
		{
			get
			{
				// The getter needs the array to be set already, by the internal constructor or by
				// the setter.
				object[] ret = new object[_alarmNotificationActions.Length];
				System.Array.Copy(_alarmNotificationActions, ret, _alarmNotificationActions.Length);
				return ret;
			}
			set
			{
				this._alarmNotificationActions = new IAlarmNotificationAction[value.Length];
				// Array.Copy casts each stored element back to IAlarmNotificationAction, so the
				// copy fails on any element that does not implement it.
				System.Array.Copy(value, this._alarmNotificationActions, value.Length);
			}
		}

		#region IClipboardData Members

		public string Format
		{
			get { return KEYWORD; }
		}

		#endregion

		IAlarmNotificationAction[] _alarmNotificationActions;
	}
}
