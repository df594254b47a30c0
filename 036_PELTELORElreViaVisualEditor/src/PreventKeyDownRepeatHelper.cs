using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// Provides possibilty to test if a keydown-event is a repeated occurance of a keydown-event
	/// </summary>
	internal class PreventKeyDownRepeatHelper
	{
		private Keys _currentlyDownKey;
		private int _TicksKeyDown;
		private bool _bNewlyDown;

		public bool IsValidKeyDown(Keys key)
		{
			bool bValid = false;
			// A new key is always valid and starts the initial-delay phase.
			if (key != _currentlyDownKey)
			{
				_currentlyDownKey = key;
				_bNewlyDown = true;
				bValid = true;
			}
			else
			{
				if (_bNewlyDown)
				{
					// ignore a couple of repeatedly occuring keydown-events
					if (Environment.TickCount - _TicksKeyDown > 230 * (SystemInformation.KeyboardDelay + 1))
					{
						_bNewlyDown = false;
						bValid = false;
					}
				}
				else
				{
					// longer time passed - seems to be valid
					if (Environment.TickCount - _TicksKeyDown > 300)
					{
						bValid = true;
					}
				}
			}
			// Updated on every call, so gaps are measured between consecutive events, not from the
			// first press.
			_TicksKeyDown = Environment.TickCount;
			return bValid;
		}

		public void NotifyKeyUp(Keys key)
		{
			if (key == _currentlyDownKey)
			{
				_currentlyDownKey = Keys.None;
				_bNewlyDown = false;
			}
		}
	}
}
