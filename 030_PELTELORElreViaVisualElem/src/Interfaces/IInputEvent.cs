namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// An input event of a visual element (a mouse click, a key, ...): the method of the inputs block that handles
	/// it and the actions it runs, in their order.
	/// </summary>
	public interface IInputEvent
	{
		string MethodName { get; }

		/// <summary>The event's name as the element's library names it (the method's name without "EXECUTE").</summary>
		string EventName { get; }

		IInputAction[] Actions { get; }
	}
}
