namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>What code generation hands an input action for its code: at least the source position its code stands at.</summary>
	public interface IInputCodeGenerationData
	{
		/// <summary>The source position of the action, by which messages of its code are placed.</summary>
		long BasePosition { get; }
	}
}
