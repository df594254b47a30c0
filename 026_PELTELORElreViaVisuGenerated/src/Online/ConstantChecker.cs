using System.Globalization;

namespace PELTELOR.ElreVia.VisuGenerated.Online
{
	/// <summary>
	/// Tells an IEC literal from an expression, written from its caller (026's TypeNodeCollectorComplete, whose
	/// literals are handed on as they stand): no file held it. A literal is TRUE or FALSE, a number or a quoted string.
	/// </summary>
	internal static class ConstantChecker
	{
		/// <summary>Whether the text is a literal; its value (bool, long, double or the string's text) comes out.</summary>
		internal static bool IsConstant(string stValue, out object comparableValue)
		{
			string st = stValue.Trim();
			long lValue;
			double dValue;
			bool bValue;
			if (bool.TryParse(st, out bValue))
				comparableValue = bValue;
			else if (long.TryParse(st, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out lValue))
				comparableValue = lValue;
			else if (double.TryParse(st, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
				comparableValue = dValue;
			else if (st.Length >= 2 && ((st[0] == '\'' && st[st.Length - 1] == '\'') || (st[0] == '"' && st[st.Length - 1] == '"')))
				comparableValue = st.Substring(1, st.Length - 2);
			else
			{
				comparableValue = null;
				return false;
			}
			return true;
		}
	}
}
