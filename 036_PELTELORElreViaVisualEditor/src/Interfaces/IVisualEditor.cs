namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The editor of a visualisation (the visualisation editor implements it; written from its caller, the project event watcher, which has the
	/// visualisation editors save and reload when their target device changed).
	/// </summary>
	public interface IVisualEditor
	{
	}
}
