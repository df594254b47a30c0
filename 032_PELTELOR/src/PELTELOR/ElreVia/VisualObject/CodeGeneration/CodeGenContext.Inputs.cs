using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	// Written from its caller, the inputs generator, which makes an element whose complex input
	// handles the mouse going down a tap element.
	internal partial class CodeGenContext
	{
		private const string MouseDownMethod = "EXECUTEMOUSEDOWN";

		private ComplexInputsCache _complexInputs;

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
