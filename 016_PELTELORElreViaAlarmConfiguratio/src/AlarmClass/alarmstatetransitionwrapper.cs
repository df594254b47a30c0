/*
 * Pairs an alarm state transition with a selection flag, so editor code can mark transitions as
 * selected. Clone copies both the transition value and the flag into a new wrapper.
 */
using System;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.AlarmConfigurationEditors.Common;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmClass
{
	/// <summary>
	/// A wrapper class around the PELTELOR.ElreVia.AlarmConfigurationObjects.AlarmStateTransition struct
	/// in order to extend the functionality of that struct
	/// </summary>
	internal sealed class AlarmStateTransitionWrapper : ICloneable
	{
		/// <summary>
		/// Used only by Clone, which sets the fields directly.
		/// </summary>
		private AlarmStateTransitionWrapper() { }

		internal AlarmStateTransitionWrapper(AlarmStateTransition alarmStateTransition)
		{
			this._alarmStateTransition = alarmStateTransition;
		}

		internal AlarmStateTransition AlarmStateTransition
		{
			get { return _alarmStateTransition; }
			set { _alarmStateTransition = value; }
		}

		/// <summary>
		/// Selection state held only by this wrapper, separate from the wrapped transition.
		/// </summary>
		internal bool Selected
		{
			get { return _bSelected; }
			set { _bSelected = value; }
		}

		#region ICloneable Members

		public object Clone()
		{
			AlarmStateTransitionWrapper clone = new AlarmStateTransitionWrapper();
			// The transition is copied by plain assignment. The flag is copied too, so the clone
			// starts with the same selection state.
			clone._alarmStateTransition = _alarmStateTransition;
			clone._bSelected = _bSelected;
			return clone;
		}
		#endregion

		private AlarmStateTransition _alarmStateTransition;
		private bool _bSelected;
	}

}
