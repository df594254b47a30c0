using System;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// Small helpers of the runtime model builder.
	/// </summary>
	internal static class Utilities
	{
		/// <summary>
		/// Whether two IEC names are the same; IEC names do not depend on case.
		/// </summary>
		internal static bool EqualsIgnoreCase(string st1, string st2)
		{
			return string.Equals(st1, st2, StringComparison.OrdinalIgnoreCase);
		}
	}
}
