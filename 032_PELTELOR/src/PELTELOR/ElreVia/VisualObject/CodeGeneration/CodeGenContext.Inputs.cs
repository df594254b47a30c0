using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	// Written from its callers: the inputs generator, which makes an element whose complex input
	// handles the mouse going down a tap element, and the textual model's generators, which share one
	// inputs generator.
	internal partial class CodeGenContext
	{
		private const string MouseDownMethod = "EXECUTEMOUSEDOWN";

		private ComplexInputsCache _complexInputs;

		/// <summary>
		/// The inputs generator of this run where the textual model's inputs generator made it (the
		/// visualisation's generator asks it which elements are tap elements and for the complex
		/// input instances); null otherwise.
		/// </summary>
		internal CodeGenerationInputs InputsGeneration { get; set; }

		/// <summary>Whether the complex input's installed block handles the mouse going down.</summary>
		public bool ComplexInputHandlesMouseDown(IComplexInput input)
		{
			if (input == null || input.ImplementationName == null)
			{
				return false;
			}
			if (_complexInputs == null)
			{
				_complexInputs = new ComplexInputsCache();
			}
			ComplexInputFbWrapper wrapper = _complexInputs.GetByFbName(input.ImplementationName);
			return wrapper != null && wrapper.HasMethod(MouseDownMethod);
		}
	}
}
