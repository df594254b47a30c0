using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The inputs block of a visualisation for its textual model: written from its caller, the visual
	/// object's textual model, which asks it for the block's language model XML and hands its complex
	/// input instances to the textual visualisation generator. The block is the one the structured
	/// inputs generator makes (in the context's structured model), written as a "pou" element; the
	/// generator stays in the context for the visualisation's generator.
	/// </summary>
	internal class STInputsGenerator
	{
		private readonly CodeGenerationInputs _inputs;

		internal STInputsGenerator(CodeGenContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			TextualLanguageModelUtils.AssureLanguageModelHelper(context);
			_inputs = new CodeGenerationInputs(context);
			context.InputsGeneration = _inputs;
		}

		/// <summary>The complex input instances the inputs block declares.</summary>
		internal ComplexInputInstances CreatedComplexInputInstances
		{
			get { return _inputs.CreatedComplexInputInstances; }
		}

		/// <summary>The inputs block as language model XML; the names of its complex input instances are added to the list.</summary>
		internal string GenerateLanguageModel(List<string> createdComplexInputInstances)
		{
			if (createdComplexInputInstances == null)
			{
				throw new ArgumentNullException("createdComplexInputInstances");
			}
			FunctionBlock fb = _inputs.Generate();
			foreach (VarInfo instance in _inputs.CreatedComplexInputInstances.Declarations)
			{
				createdComplexInputInstances.Add(instance.name);
			}
			return TextualLanguageModelUtils.GetPouText(fb);
		}
	}
}
