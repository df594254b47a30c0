using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualObject.Hotkeys;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The table of the input actions whose code the visualization's inputs block needs only once, for the language
	/// model builder the code is built with. Written from its callers (CodeGenerationInputs, HotkeysCodeGeneration).
	/// </summary>
	internal class InputActionsCodeOncePerVisuTable : InputActionsCodeOncePerVisuTableBase
	{
		private readonly ILanguageModelBuilder3 _builder;

		internal InputActionsCodeOncePerVisuTable(ILanguageModelBuilder3 builder)
		{
			_builder = builder;
		}

		/// <summary>
		/// The code the recorded actions need once per visualization, which the inputs block's Initialize runs (added
		/// by CodeGenerationInputs). No input action of this build gives such code beyond its per-element code, so the
		/// sequence holds no statement.
		/// </summary>
		internal IStatement GetResult()
		{
			return _builder.CreateSequenceStatement(null);
		}
	}
}
