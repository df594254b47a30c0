using System;
using System.Collections;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The identity of a generated function block in the language model: its id, its name and the
	/// ids of its methods by name (names compared regardless of case, as IEC names are).
	/// </summary>
	public class GenericFbDescription : ICloneable
	{
		public Guid FbGuid { get; set; }

		public string FbName { get; set; }

		/// <summary>The method ids by method name; null for a method not described.</summary>
		public Hashtable Methods { get; } = new Hashtable(StringComparer.OrdinalIgnoreCase);

		public void AddMethod(string stName, Guid guid)
		{
			Methods[stName] = guid;
		}

		/// <summary>A copy with the same ids.</summary>
		public object Clone()
		{
			GenericFbDescription copy = new GenericFbDescription { FbGuid = FbGuid, FbName = FbName };
			foreach (DictionaryEntry entry in Methods)
				copy.Methods[entry.Key] = entry.Value;
			return copy;
		}
	}
}
