namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The visualisation editor, third level (written from the editor, which implements it; no caller asks more of it
	/// than of IVisualEditor2).
	/// </summary>
	public interface IVisualEditor3 : IVisualEditor2
	{
	}
}
