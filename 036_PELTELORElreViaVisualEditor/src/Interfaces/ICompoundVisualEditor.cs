namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The editor that shows a visualisation together with its interface (written from its caller: the project
	/// event watcher, which has the visualisation editors save and reload when their target device changed).
	/// </summary>
	public interface ICompoundVisualEditor
	{
	}
}
