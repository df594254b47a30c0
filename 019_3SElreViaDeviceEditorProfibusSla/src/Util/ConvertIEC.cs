/*
 * Converts IEC literal strings to .NET values and back for the parameter adapters. Parsing never
 * throws; on failure it returns false with a default value.
 */
using System;
using System.Globalization;

namespace _3S.ElreVia.DeviceEditorProfibusSlave.Util
{
	/// <summary>
	/// Reads and writes the IEC literals parameter values are stored as: numbers with an optional
	/// type prefix ("UINT#5") and base ("16#FF", "2#1010"), and TRUE/FALSE.
	/// </summary>
	static class ConvertIEC
	{
		public static bool TryParseNumeric<T>(string iec, out T numericValue) where T : IConvertible
		{
			numericValue = default(T);
			// Underscores are digit separators and are dropped, so "16#FF_FF" becomes "16#FFFF".
			string literal = (iec ?? string.Empty).Trim().Replace("_", string.Empty);
			int hash = literal.IndexOf('#');
			// A '#' after a leading non-digit marks a type prefix, which is dropped: "UINT#16#FF"
			// keeps "16#FF" and "UINT#5" keeps "5".
			if (hash >= 0 && !char.IsDigit(literal[0]))
			{
				literal = literal.Substring(hash + 1);
				hash = literal.IndexOf('#');
			}
			try
			{
				object value;
				// The text before '#' is the base. Convert.ToUInt64 accepts only 2, 8, 10 and 16,
				// so any other base throws and the method returns false.
				if (hash >= 0)
					value = Convert.ToUInt64(literal.Substring(hash + 1), int.Parse(literal.Substring(0, hash), CultureInfo.InvariantCulture));
				else
					value = long.Parse(literal, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
				// A value that doesn't fit T fails here and returns false; for example, 300 as
				// byte overflows.
				numericValue = (T)((IConvertible)value).ToType(typeof(T), CultureInfo.InvariantCulture);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool TryParseBool(string iec, out bool value)
		{
			string literal = (iec ?? string.Empty).Trim();
			// Only TRUE, FALSE (in any case), 1 and 0 are recognized; anything else returns false
			// with value false.
			value = literal.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || literal == "1";
			return value || literal.Equals("FALSE", StringComparison.OrdinalIgnoreCase) || literal == "0";
		}

		public static string Format(object value)
		{
			if (value is bool)
				return (bool)value ? "TRUE" : "FALSE";
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
