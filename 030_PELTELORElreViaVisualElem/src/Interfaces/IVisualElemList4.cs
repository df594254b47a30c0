namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// Element list that paints more than its elements in the editor, such as the instance names of function block
	/// elements (written from its caller, the visualisation editor, which has it paint after the elements).
	/// </summary>
	public interface IVisualElemList4 : IVisualElemList3
	{
		/// <summary>Paints what the list shows besides its elements.</summary>
		void DoAdditionalPainting(System.Drawing.Graphics grfx);
	}
}
