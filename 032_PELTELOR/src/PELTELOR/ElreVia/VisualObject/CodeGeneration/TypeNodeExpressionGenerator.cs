using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Writes the access expression of a type node: the prefix, then the names from below the parent of the named type
	/// down to the node (an array element's name in brackets is appended without a dot). Written from its callers
	/// (VarAssignGeneratorVisitor, through APEnvironment.CreateExpressionGenerator, which injects it by its guid).
	/// </summary>
	[TypeGuid("{09042DCE-016A-4E51-AD46-BF1D9859039B}")]
	internal class TypeNodeExpressionGenerator : ITypeNodeExpressionGenerator
	{
		public string Prefix { get; set; }

		public string GenerateUpToTypeName { get; set; }

		public ITypeNode Node { get; set; }

		public string Expression
		{
			get
			{
				var names = new List<string>();
				for (ITypeNode current = Node; current != null; current = current.Parent)
				{
					if (current.Type != null && GenerateUpToTypeName != null &&
						string.Equals(current.Type.Name, GenerateUpToTypeName, StringComparison.OrdinalIgnoreCase))
						break;
					names.Insert(0, current.Name);
				}

				string result = Prefix ?? string.Empty;
				foreach (string name in names)
				{
					if (string.IsNullOrEmpty(name))
						continue;
					result += (name.StartsWith("[") || result.Length == 0) ? name : "." + name;
				}
				return result;
			}
		}
	}
}
