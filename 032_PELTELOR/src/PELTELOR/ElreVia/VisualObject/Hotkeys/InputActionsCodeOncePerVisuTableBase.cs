using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys
{
	/// <summary>
	/// The table of the input actions whose code a visualization needs only once, however many elements and hotkeys use
	/// them: it records each kind of action on its first use. Written from its callers (CodeGenerationInputs,
	/// HotkeysCodeGeneration and its base).
	/// </summary>
	internal abstract class InputActionsCodeOncePerVisuTableBase
	{
		private readonly HashSet<Type> _actionTypesInserted = new HashSet<Type>();

		/// <summary>Records the action's kind; true where this is its first use in the visualization.</summary>
		internal bool InsertCodeIfNeeded(IInputAction action)
		{
			if (action == null)
				return false;
			return _actionTypesInserted.Add(action.GetType());
		}
	}
}
