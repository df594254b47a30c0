using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Hands out variable names unique within one function block: a name is taken as asked while
	/// free, else with the next free number appended (IEC names ignore case). Names the block
	/// declares otherwise are marked taken by InvalidateVarName.
	/// </summary>
	internal class UniqueVarNameHelper
	{
		private readonly HashSet<string> _taken = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		internal string GetUniqueVarName(string stBaseName)
		{
			string stName = stBaseName;
			for (int i = 1; _taken.Contains(stName); i++)
				stName = stBaseName + i;
			_taken.Add(stName);
			return stName;
		}

		/// <summary>Marks the name as taken.</summary>
		internal void InvalidateVarName(string stName)
		{
			_taken.Add(stName);
		}
	}
}
