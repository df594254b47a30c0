namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The manager of the visual editors' toolbox items and the elements made from them, as an editor hands it out.
	/// Written from its callers (the editor's ObjectManager property); nothing calls members through it.
	/// </summary>
	public interface IVisualObjectManager
	{
	}
}
