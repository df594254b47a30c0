namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The visualisation editor, second level (written from the editor, which implements it; no caller asks more of it
	/// than of IVisualEditor).
	/// </summary>
	public interface IVisualEditor2 : IVisualEditor
	{
	}
}
