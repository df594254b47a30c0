namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>A piece of IEC code of an input action: its text, its tag and whether it is a statement.</summary>
	public class InputCodeSnippet : IInputCodeSnippet
	{
		public InputCodeSnippet(string stCode, byte btTag, bool bIsStatement)
		{
			Code = stCode;
			Tag = btTag;
			IsStatement = bIsStatement;
		}

		public string Code { get; private set; }

		public byte Tag { get; private set; }

		public bool IsStatement { get; private set; }
	}
}
