/*
 * Handles mouse and key input for editing a visual element at given coordinates. Mouse handlers
 * return undoable actions and set bProcessed by reference, key handlers return a bool, GetCursor
 * may update the cursor state, and DoAdditionalPainting draws onto the given Graphics.
 */
using System.Windows.Forms;

using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualElem.VisualEditActions
{
	internal interface IVisualElemEditHandler
	{
		bool IsClickedToModify(int x, int y);
		Cursor GetCursor(int x, int y, ref CursorState csState);
		IUndoableAction[] HandleMouseDown(int x, int y, ref bool bProcessed);
		IUndoableAction[] HandleMouseMove(int x, int y, ref bool bProcessed);
		IUndoableAction[] HandleMouseUp(int x, int y, ref bool bProcessed);
		bool HandleKeyDown(Keys key, Keys modifiers, int iMouseX, int iMouseY);
		bool HandleKeyUp(Keys key, Keys modifiers, int iMouseX, int iMouseY);
		void DoAdditionalPainting(System.Drawing.Graphics graphics);
		}
	}
