using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Names for the variables code generation declares in one visualisation's block: the name asked
	/// for while it is free, else with a running number appended. A name is taken once given, or
	/// when a global signature (a POU, a global list) of the application bears it, which a variable
	/// of the block would hide.
	/// </summary>
	internal class UniqueSignatureVariables
	{
		private readonly UniqueIdentifierGenerator _generator;
		private readonly HashSet<string> _given = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		internal UniqueSignatureVariables(UniqueIdentifierGenerator generator, string stVisuName)
		{
			if (generator == null)
				throw new ArgumentNullException("generator");
			_generator = generator;
		}

		internal string GetUniqueVarname(string stBaseName)
		{
			string stName = stBaseName;
			for (int i = 0; _given.Contains(stName) || _generator.IsDefinedGlobalSignature(stName); i++)
				stName = stBaseName + "_" + i;
			_given.Add(stName);
			return stName;
		}
	}
}
