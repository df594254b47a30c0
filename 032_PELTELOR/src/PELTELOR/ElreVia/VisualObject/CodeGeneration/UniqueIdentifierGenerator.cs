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
			// A name a global signature of the visualization already takes is skipped.
			while (_definedGlobalSignatures.Contains(stStem + iNext))
				iNext++;
			_counters[stStem] = iNext + 1;
			return stStem + iNext;
		}

		/// <summary>Names already defined globally, which this generator does not hand out.</summary>
		public void AddDefinedGlobalSignature(IEnumerable<string> names)
		{
			foreach (string name in names)
				_definedGlobalSignatures.Add(name);
		}

		/// <summary>Whether the name is defined globally.</summary>
		public bool IsDefinedGlobalSignature(string name)
		{
			return _definedGlobalSignatures.Contains(name);
		}

		readonly HashSet<string> _definedGlobalSignatures = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		readonly Dictionary<string, int> _counters = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
	}
}
