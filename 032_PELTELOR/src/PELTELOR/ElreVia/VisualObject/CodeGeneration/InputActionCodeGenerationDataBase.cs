using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// What the code generation tells an element's input action that writes its code: the source position the
	/// code is reported at and the element.
	/// </summary>
	public class InputActionCodeGenerationDataBase : IInputCodeGenerationData
	{
		public InputActionCodeGenerationDataBase(long lBasePosition, IVisualElem elem)
		{
			BasePosition = lBasePosition;
			Element = elem;
		}

		public long BasePosition { get; private set; }

		public IVisualElem Element { get; private set; }
	}
}
