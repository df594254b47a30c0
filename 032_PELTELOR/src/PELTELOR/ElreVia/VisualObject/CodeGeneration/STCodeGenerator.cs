using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The visualisation's block for its textual model: written from its caller, the visual object's
	/// textual model, which asks it for the block's language model XML after the inputs. The block is
	/// the one the structured visualisation generator makes with the inputs generator of the same run
	/// (the context's), or one of its own where the inputs were not generated (a failed global check),
	/// written as a "pou" element.
	/// </summary>
	internal class STCodeGenerator
	{
		private readonly CodeGenContext _context;

		/// <param name="visuFbDescription">The ids of the visualisation's block (the visual object's, which the structured generator takes too).</param>
		internal STCodeGenerator(GenericFbDescription visuFbDescription, ComplexInputInstances complexInputInstances, CodeGenContext context, VisualUsageType usage)
		{
			if (visuFbDescription == null)
			{
				throw new ArgumentNullException("visuFbDescription");
			}
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			_context = context;
		}

		/// <summary>The visualisation's block as language model XML; its errors are those of the checks.</summary>
		internal string Generate(GlobalErrorChecks checks, string[] createdComplexInputInstances, VisualUsageType usage, List<List<string>> codeTables)
		{
			if (checks == null)
			{
				throw new ArgumentNullException("checks");
			}
			TextualLanguageModelUtils.AssureLanguageModelHelper(_context);
			CodeGenerationInputs inputs = _context.InputsGeneration ?? new CodeGenerationInputs(_context);
			CodeGenerationVisu visuGen = new CodeGenerationVisu(_context, inputs);
			visuGen.Generate(checks, inputs.UsedVariables);
			return TextualLanguageModelUtils.GetPouText(visuGen.VisuFb);
		}
	}
}
