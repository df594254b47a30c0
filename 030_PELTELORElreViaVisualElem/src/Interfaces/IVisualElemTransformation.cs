namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// The transformation an element is drawn with (written from its caller, the visualisation editor, which rotates a point
	/// of the element's rectangle to where the element is shown).
	/// </summary>
	public interface IVisualElemTransformation
	{
		/// <summary>Whether the transformation rotates the element.</summary>
		bool IsRotation { get; }

		/// <summary>Moves the point to where the transformation puts it.</summary>
		void RotatePoint(ref System.Drawing.Point point);
	}
}
