using System.Collections.Generic;
using System.Text;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The language model that maps the namespaces of ambiguous component libraries for the
	/// namespace table of the visualisations (see INamespacesMappingTable).
	/// </summary>
	internal class NamespacesLanguageModelInfo
	{
		private readonly List<KeyValuePair<string, string>> _variables = new List<KeyValuePair<string, string>>();

		/// <summary>A variable the manager's common list declares for an ambiguous library: its name and type.</summary>
		internal void AddVariable(string stName, string stType)
		{
			_variables.Add(new KeyValuePair<string, string>(stName, stType));
		}

		/// <summary>Whether any variable is to be declared.</summary>
		internal bool SomethingToDeclare
		{
			get { return _variables.Count > 0; }
		}

		/// <summary>Appends the declarations, one line each, to the variable list's text.</summary>
		internal void DeclareVariables(StringBuilder text, ILibraryIdentifiers idents)
		{
			foreach (KeyValuePair<string, string> variable in _variables)
				text.AppendLine(string.Format("\t{0} : {1};", variable.Key, variable.Value));
		}
	}
}
