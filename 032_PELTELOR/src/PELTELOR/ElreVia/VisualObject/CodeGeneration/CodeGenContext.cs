using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// What one code generation run of a visualisation shares among its helpers: the visualisation
	/// object, the library identifiers, the factory of the per-run helper objects, the namespace
	/// map of the function block types and the name generator.
	/// </summary>
	internal partial class CodeGenContext
	{
		public CodeGenContext()
		{
		}

		/// <summary>The context of one run over the visualisation: its interface (null where it declares none), the name generator, the library identifiers, the namespace map and the builder.</summary>
		public CodeGenContext(VisualObject visualObject, VisualizationInterfaceInfo interfaceInfo, UniqueIdentifierGenerator identifierGenerator, ILibraryIdentifiers identifiers, ILocalCodegenTypesMap optionalTypesMap, LanguageModelHelper lmHelp)
		{
			VisualObject = visualObject;
			InterfaceInfo = interfaceInfo;
			IdentifierGenerator = identifierGenerator;
			Identifiers = identifiers;
			OptionalTypesMap = optionalTypesMap;
			LMHelp = lmHelp;
			// The run goes over all elements of the visualisation, nested ones included, and makes
			// its per-run helpers through the factory.
			AllElementsFlat = new FlatVisualElementList(visualObject.VisualElemList);
			DescriptionTrees = new DescriptionTreeCache(AllElementsFlat);
			ObjectFactory = new ObjectFactory(this);
		}

		public VisualObject VisualObject { get; set; }

		public ILibraryIdentifiers Identifiers { get; set; }

		public ICodegenerationObjectFactory ObjectFactory { get; set; }

		/// <summary>The namespace map of the function block types, or null where none is used.</summary>
		public ILocalCodegenTypesMap OptionalTypesMap { get; set; }

		public UniqueIdentifierGenerator IdentifierGenerator { get; } = new UniqueIdentifierGenerator();

		/// <summary>The visualisation's interface, or null where it declares none.</summary>
		public VisualizationInterfaceInfo InterfaceInfo { get; set; }

		/// <summary>The visualisation's top-level elements.</summary>
		public IVisualElemList VisualElemList
		{
			get { return ((IVisualObject)VisualObject).VisualElemList; }
		}

		/// <summary>The visualisation's size as code generation computed it.</summary>
		public System.Drawing.Size VisuSize { get; set; }

		/// <summary>Whether an element draws with antialiasing off.</summary>
		public bool InactiveAntialiasing { get; set; }

		/// <summary>The groups (with their index) that hold an element drawing with antialiasing off.</summary>
		public List<Tuple<IVisualElem5, int>> GroupsWithInactiveAntialiasing { get; set; }

		/// <summary>The builder of the run's language model statements and expressions.</summary>
		public LanguageModelHelper LMHelp { get; set; }

		/// <summary>The elements' description trees, by element.</summary>
		public DescriptionTreeCache DescriptionTrees { get; set; }

		/// <summary>All elements of the visualisation, nested ones included, in their element number order.</summary>
		public FlatVisualElementList AllElementsFlat { get; set; }

		/// <summary>The visualisation's version (its object version), which the generated code carries as its checksum.</summary>
		public long VisualObjectVersion
		{
			get { return VisualObject.ObjectVersion; }
		}

		/// <summary>The major version of the language model the visualisation is generated in.</summary>
		public MajorLanguageModelVersion MajorLanguageModelVersion
		{
			get { return (MajorLanguageModelVersion)VisualObject.MajorLanguageModelVersion; }
		}

		/// <summary>The language model version that decides in which form a type node carries its attributes (Utilities.NodeHasAttribute).</summary>
		public MajorLanguageModelVersion LanguageModelVersionCombined
		{
			get { return MajorLanguageModelVersion; }
		}

		/// <summary>Whether the generated blocks go into the language model without the up-to-date check (then they carry the version as checksum).</summary>
		public bool OmitUpToDateCheck { get; set; }

		/// <summary>Opens (bOn) or closes the implicit part of the generated code in the sequence: the pragma implicit on/off.</summary>
		public void SetImplicitStatement(ISequenceStatement sequence, bool bOn)
		{
			sequence.AddStatement(LMHelp.Builder.CreatePragmaStatement2(null, bOn ? "implicit on" : "implicit off"));
		}
	}
}
