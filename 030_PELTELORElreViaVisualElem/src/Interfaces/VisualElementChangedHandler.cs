namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// Handles an element's change notification; the sender is the element that changed. Written from its callers (the
	/// visual editor attaches it to each element's ElementChanged event).
	/// </summary>
	public delegate void VisualElementChangedHandler(object sender, VisualElementChangedEventArgs e);
}
