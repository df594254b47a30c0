namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>A piece of IEC code an input action holds, with the tag by which the action finds it again.</summary>
	public interface IInputCodeSnippet
	{
		string Code { get; }

		byte Tag { get; }

		/// <summary>Whether the code is a statement (else an expression).</summary>
		bool IsStatement { get; }
	}
}
