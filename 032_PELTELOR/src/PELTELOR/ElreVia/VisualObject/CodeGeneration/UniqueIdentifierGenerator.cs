using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Hands out variable names that are unique within one code generation run.
	/// </summary>
	internal class UniqueIdentifierGenerator
	{
		/// <summary>
		/// A new name made of the prefix, the base name and a running number per prefix and base
		/// name, for example GEN_Instance_Visu_0, GEN_Instance_Visu_1.
		/// </summary>
		public string GetUniqueVariableName(string stBaseName, string stPrefix)
		{
			string stStem = string.Format("{0}_{1}_", stPrefix, stBaseName);
			int iNext;
			_counters.TryGetValue(stStem, out iNext);
			_counters[stStem] = iNext + 1;
			return stStem + iNext;
		}

		readonly Dictionary<string, int> _counters = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
	}
}
