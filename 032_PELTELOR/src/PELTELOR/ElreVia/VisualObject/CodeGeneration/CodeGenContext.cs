using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// What one code generation run of a visualisation shares among its helpers: the visualisation
	/// object, the library identifiers, the factory of the per-run helper objects, the namespace
	/// map of the function block types and the name generator.
	/// </summary>
	internal class CodeGenContext
	{
		public IObject VisualObject { get; set; }

		public ILibraryIdentifiers Identifiers { get; set; }

		public ICodegenerationObjectFactory ObjectFactory { get; set; }

		/// <summary>The namespace map of the function block types, or null where none is used.</summary>
		public ILocalCodegenTypesMap OptionalTypesMap { get; set; }

		public UniqueIdentifierGenerator IdentifierGenerator { get; } = new UniqueIdentifierGenerator();

		/// <summary>The builder of the run's language model statements and expressions.</summary>
		public LanguageModelHelper LMHelp { get; set; }

		/// <summary>The elements' description trees, by element.</summary>
		public DescriptionTreeCache DescriptionTrees { get; set; }

		/// <summary>All elements of the visualisation, nested ones included, in their element number order.</summary>
		public FlatVisualElementList AllElementsFlat { get; set; }
	}
}
