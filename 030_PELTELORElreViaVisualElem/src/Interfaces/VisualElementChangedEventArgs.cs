namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// The arguments of an element's change notification. Written from its callers (the visual editor's handler, which
	/// reads the changed element from the sender).
	/// </summary>
	public class VisualElementChangedEventArgs : System.EventArgs
	{
	}
}
