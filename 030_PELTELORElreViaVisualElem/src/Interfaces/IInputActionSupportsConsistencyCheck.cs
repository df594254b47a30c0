using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>An input action that checks itself against its event before code is generated.</summary>
	public interface IInputActionSupportsConsistencyCheck
	{
		/// <summary>A finding at the action's position, or null where the action fits its event.</summary>
		IInputActionConsistencyCheckResult CheckConsistency(IInputEvent inputEvent, int iActionNr, long lPosition, bool bIntegratedVisualization);
	}

	/// <summary>An input action that checks itself against the element's other input events.</summary>
	public interface IInputActionSupportsConsistencyCheck2
	{
		IInputActionConsistencyCheckResult CheckConsistencyWithOtherEvents(IEnumerable<IInputEvent> otherInputEvents, int iActionNr, long lPosition);
	}
}
