using System;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Helpers about the libraries the visualisation modes need (written from its callers: the
	/// manager's look for the global client manager library).
	/// </summary>
	internal static class VisualModeHelperUtilities
	{
		/// <summary>
		/// The first of the libraries (display names "Title, version (Company)") that is the given
		/// library in any version: same title and company; bSameVersion tells whether it is that
		/// version too. Null where none is.
		/// </summary>
		public static string FindCorrelatingLibIf(string stLibDisplayName, string[] stLibs, out bool bSameVersion)
		{
			bSameVersion = false;
			if (stLibs == null)
				return null;
			foreach (string stLib in stLibs)
			{
				if (string.Equals(Title(stLib), Title(stLibDisplayName), StringComparison.OrdinalIgnoreCase)
					&& string.Equals(Company(stLib), Company(stLibDisplayName), StringComparison.OrdinalIgnoreCase))
				{
					bSameVersion = string.Equals(stLib.Trim(), stLibDisplayName.Trim(), StringComparison.OrdinalIgnoreCase);
					return stLib;
				}
			}
			return null;
		}

		private static string Title(string stDisplayName)
		{
			int iComma = stDisplayName.IndexOf(',');
			return (iComma < 0 ? stDisplayName : stDisplayName.Substring(0, iComma)).Trim();
		}

		private static string Company(string stDisplayName)
		{
			int iOpen = stDisplayName.LastIndexOf('(');
			int iClose = stDisplayName.LastIndexOf(')');
			return iOpen >= 0 && iClose > iOpen ? stDisplayName.Substring(iOpen + 1, iClose - iOpen - 1).Trim() : string.Empty;
		}
	}
}
