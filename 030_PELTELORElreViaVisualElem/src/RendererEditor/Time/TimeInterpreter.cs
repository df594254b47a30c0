/*
 * Holds the unit constants and the per-unit factors used to turn a number with a unit suffix into
 * a time in milliseconds or microseconds. A static table maps each millisecond-based unit to its
 * factor. Each TimePart stores one value and unit, picks its factor in the constructor, and
 * reports value times factor through Time.
 */
namespace PELTELOR.ElreVia.VisualElem.RendererEditor.Time
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using PELTELOR.ElreVia.PropertyView;
	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.Core.Components;

	using ComponentGuid = PELTELOR.ElreVia.Core.Components.TypeGuidAttribute;

	internal sealed class TimeConstants
	{
		internal const long MICROSECONDS_PER_MILLISECOND = 1000;
		internal const long MILLISECONDS_PER_SECOND = 1000;
		internal const long SECONDS_PER_MINUTE = 60;
		internal const long MINUTES_PER_HOUR = 60;
		internal const long HOURS_PER_DAY = 24;
		internal const long DAYS_PER_WEEK = 7;
		internal const long DAYS_PER_MONTH = 30;
		internal const long DAYS_PER_YEAR = 365;

		/// <summary>
		/// The derived constants are long because they grow past int: a day is 86,400,000 ms and a
		/// year is 31,536,000,000 ms.
		/// </summary>
		internal const long MILLISECONDS_PER_MINUTE = MILLISECONDS_PER_SECOND * SECONDS_PER_MINUTE;
		internal const long MILLISECONDS_PER_HOUR = MILLISECONDS_PER_MINUTE * MINUTES_PER_HOUR;
		internal const long MILLISECONDS_PER_DAY = MILLISECONDS_PER_HOUR * HOURS_PER_DAY;
		internal const long MILLISECONDS_PER_WEEK = MILLISECONDS_PER_DAY * DAYS_PER_WEEK;
		internal const long MILLISECONDS_PER_MONTH = MILLISECONDS_PER_DAY * DAYS_PER_MONTH;
		internal const long MILLISECONDS_PER_YEAR = MILLISECONDS_PER_DAY * DAYS_PER_YEAR;

		internal const String UNIT_US			= "us";
		internal const String UNIT_MICROSECOND = "µs";
		internal const String UNIT_MILLISECOND = "ms";
		internal const String UNIT_SECOND	= "s";
		/// <summary>
		/// Lower-case "m" means minute and upper-case "M" means month (30 days). The table uses the
		/// default case-sensitive comparer, so the two stay apart.
		/// </summary>
		internal const String UNIT_MINUTE	= "m";
		internal const String UNIT_HOUR		= "h";
		internal const String UNIT_DAY		= "d";
		internal const String UNIT_WEEK		= "w";
		internal const String UNIT_MONTH	= "M";
		internal const String UNIT_YEAR		= "y";
	}

	internal sealed class TimePart
	{
		private static Dictionary<String, long> s_htMillisecondsPerUnit;

		static TimePart()
		{
			s_htMillisecondsPerUnit = new Dictionary<string, long>();
			s_htMillisecondsPerUnit.Add(TimeConstants.UNIT_MILLISECOND, 1);
			s_htMillisecondsPerUnit.Add(TimeConstants.UNIT_SECOND, TimeConstants.MILLISECONDS_PER_SECOND);
			s_htMillisecondsPerUnit.Add(TimeConstants.UNIT_MINUTE, TimeConstants.MILLISECONDS_PER_MINUTE);
			s_htMillisecondsPerUnit.Add(TimeConstants.UNIT_HOUR, TimeConstants.MILLISECONDS_PER_HOUR);
			s_htMillisecondsPerUnit.Add(TimeConstants.UNIT_DAY, TimeConstants.MILLISECONDS_PER_DAY);
			s_htMillisecondsPerUnit.Add(TimeConstants.UNIT_WEEK, TimeConstants.MILLISECONDS_PER_WEEK);
			s_htMillisecondsPerUnit.Add(TimeConstants.UNIT_MONTH, TimeConstants.MILLISECONDS_PER_MONTH);
			s_htMillisecondsPerUnit.Add(TimeConstants.UNIT_YEAR, TimeConstants.MILLISECONDS_PER_YEAR);
		}

		public TimePart(int iValue, String stUnit, Boolean bMicroseconds)
		{
			_iValue = iValue;
			_stUnit = stUnit;

			// TryGetValue sets the factor to 0 for any unit that is not in the table, including
			// both microsecond spellings, so an unknown unit yields a time of 0.
			s_htMillisecondsPerUnit.TryGetValue(stUnit, out _lFactor);

			// Microseconds are not in the table: "µs" and "us" count only when the result is
			// wanted in microseconds (factor 1). Otherwise their factor is 0, dropping them from a
			// millisecond total.
			if (TimeConstants.UNIT_MICROSECOND.Equals(stUnit) || TimeConstants.UNIT_US.Equals(stUnit))
			{
				if (bMicroseconds)
				{
					// we're good, convert to microseconds
					_lFactor = 1;
				}
				else
				{
					_lFactor = 0;
				}
			}
			else
			{
				// For microsecond output, the millisecond factor is scaled by 1000: "5s" gives
				// 1000 × 1000 = 1,000,000 per unit, so Time is 5,000,000. Without the flag, Time
				// is 5000.
				if (bMicroseconds)
				{
					_lFactor *= TimeConstants.MICROSECONDS_PER_MILLISECOND;
				}
			}
		}

		internal long Time
		{
			get
			{
				// The long factor times the int value is computed in long, so large counts of days
				// or years still fit.
				return _lFactor * _iValue;
			}
		}

		/// <summary>
		/// Rebuilds the original text with no space, for example "5s".
		/// </summary>
		public override String ToString()
		{
			return String.Format("{0}{1}", _iValue, _stUnit);
		}

		private int _iValue;
		private String _stUnit;
		private long _lFactor;
	}
}
