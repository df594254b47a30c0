namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// An input action that can open a standard dialog (the default of its type) instead of one of the
	/// project. Written from its caller (the visualisation collector, which then needs the standard
	/// dialogs' library).
	/// </summary>
	public interface IInputActionTypeDefault
	{
		/// <summary>Whether the action uses the standard dialog.</summary>
		bool ActionTypeIsDefault { get; }
	}
}
