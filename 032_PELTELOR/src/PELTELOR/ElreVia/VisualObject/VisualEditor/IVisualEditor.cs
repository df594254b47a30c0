namespace PELTELOR.ElreVia.VisualObject.VisualEditor
{
	/// <summary>
	/// The editor of a visualisation (written from its caller: the project event watcher, which has the
	/// visualisation editors save and reload when their target device changed).
	/// </summary>
	public interface IVisualEditor
	{
	}
}
