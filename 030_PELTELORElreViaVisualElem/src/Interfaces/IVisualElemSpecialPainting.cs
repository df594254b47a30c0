namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>An element that paints in the editor before, instead of or after its drawing commands.</summary>
	public interface IVisualElemSpecialPainting
	{
		/// <summary>Which of the steps the element paints itself.</summary>
		SpecialPaintMode PaintMode { get; }

		/// <summary>Paints the step.</summary>
		void Paint(SpecialPaintMode mode, System.Drawing.Graphics g);
	}
}
