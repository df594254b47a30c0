namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The language model that maps the namespaces of ambiguous component libraries for the
	/// namespace table of the visualisations (see INamespacesMappingTable).
	/// </summary>
	internal class NamespacesLanguageModelInfo
	{
	}
}
