using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The language model that maps the namespaces of ambiguous component libraries for the
	/// namespace table of the visualisations (see INamespacesMappingTable).
	/// </summary>
	internal class NamespacesLanguageModelInfo
	{
		/// <summary>The ambiguous library projects, by project handle, each with the namespaces it is reached under.</summary>
		internal NamespacesLanguageModelInfo(IDictionary<int, IList<string>> ambiguousProjects)
		{
			AmbiguousProjects = ambiguousProjects;
		}

		internal IDictionary<int, IList<string>> AmbiguousProjects { get; private set; }
	}
}
