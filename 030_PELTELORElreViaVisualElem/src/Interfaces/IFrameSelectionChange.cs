using System;

namespace PELTELOR.ElreVia.VisualElem
{
	// The frame selection contracts of the frame selection input action, written from their
	// implementers in VisuElemFrameSelection.cs and the factory that holds them
	// (FrameSelectionChangeInputActionFactory).

	/// <summary>
	/// How a global frame selection gets the frame's index: assigned directly to a variable or
	/// through an expression. No file gives the numbers; they are chosen here in the order the
	/// factory names them (a stored selection without a type reads as a direct assignment).
	/// </summary>
	public enum GlobalAssignType
	{
		AssignDirect = 0,
		AssignViaExpression = 1
	}

	/// <summary>A local frame selection: which frame element shows which of its entries.</summary>
	public interface ILocalFrameSelectionChange
	{
		bool Valid { get; }

		void Invalidate();

		Guid FrameElement { get; set; }

		int SelectedIndex { get; set; }
	}

	/// <summary>A global frame selection: the frame's index assigned in every context the frame is used in.</summary>
	public interface IGlobalFrameSelectionChange
	{
		GlobalAssignType Type { get; set; }

		string AssignDirectly { get; set; }

		string AssignExpression { get; set; }

		string IndexExpression { get; set; }
	}
}
