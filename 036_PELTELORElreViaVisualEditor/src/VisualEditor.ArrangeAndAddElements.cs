/*
 * Implements the layout commands of the visual editor: resizing, spacing, aligning and z-ordering
 * the selected elements, plus the editor-view properties and the adding of new visual elements.
 * Each layout command follows one pattern. It returns early when GetObjectToModify yields null,
 * reads the rectangles of CurrentVisualElemList.SelectedElements, and builds move, resize, remove,
 * insert or add actions. It applies each action at once with Redo, then passes them all to
 * PerformUndoActions with bRedo false so they form a single compound undo step, and finally calls
 * UpdatePropertyView and Invalidate. AddVisualElement instead lets PerformUndoActions apply its
 * action, guards against re-entry with _bInAddVisualElement, and then runs trend-related helpers
 * that rely on _gdApplicationForTrendRecording.
 */
using System.IO;
using System.Xml;
using PELTELOR.ElreVia.Core.OnlineHelp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Xml.Serialization;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.Attributes;
using PELTELOR.ElreVia.Core.TextDocument;
using PELTELOR.ElreVia.Core.Remoting;
using PELTELOR.ElreVia.Core.Views;

using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.ProjectCompare;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.UtilitiesContrib;
using PELTELOR.ElreVia.VisualEditor;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.DataSourceObject;

using PELTELOR.ElreVia.TextList;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Implementation of the ELREVIA Editor Control plugin
    /// </summary>
    public partial class VisualEditor : UserControl, IVisualEditor3, INotifyOnVisibilityChanged
	{
        #region Methods

        #region ChangeSize

        /// <summary>
        /// Changes the size of the selected visual elements.
        /// </summary>
        /// <param name="vcType">
        /// MakeSameWidth changes the width of the selected elements to the width of the focused element
        /// MakeSameHeigth changes the heigth of the selected elements to the heigth of the focused element
        /// MakeSameSize changes the width and heigth of the selected elements to that of the focused element
        /// SizeToGrid snaps the position and the size of the selected elements to the grid
        /// </param>
        public void ChangeSize(VisualCommandType vcType)
        {
            // No action is created when there is no object to modify; the selection is left
            // unchanged.
            if (GetObjectToModify() == null)
                return;
            int count = 0;
            // The same mode value is passed unchanged to every corner-drag action this method
            // creates.
            int nModifyMode = 4;
            int elemCount = 0;
            Rectangle recInit = Rectangle.Empty;
            Rectangle rec = Rectangle.Empty;
            // One slot per element for the same-size commands, two for SizeToGrid (a move plus a
            // resize). Slots that stay unfilled remain null, and PerformUndoActions skips null
            // entries.
            IUndoableAction[] allActions = new IUndoableAction[(vcType == VisualCommandType.SizeToGrid) ? (CurrentVisualElemList.SelectionCount * 2) : (CurrentVisualElemList.SelectionCount)];

            IVisualElem[] visualElems = CurrentVisualElemList.SelectedElements;
            // The first selected element is the reference whose width or height the others copy.
            // Elements implementing IVisualElem13 are read through the four-argument GetRect
            // overload, all others through the three-argument one; the same dispatch recurs
            // throughout this file.
            if (visualElems[0] is IVisualElem13)
                ((IVisualElem13)visualElems[0]).GetRect(ref recInit, false, true, true);
            else
                visualElems[0].GetRect(ref recInit, false, true);
            count = 0;

            foreach (IVisualElem visElem in visualElems)
            {
                switch (vcType)
                {
                    case VisualCommandType.MakeSameWidth:
                    case VisualCommandType.MakeSameHeigth:
                    case VisualCommandType.MakeSameSize:
                        if (count == 0) //The first element has the same height or width than all, so we need no change therefor
                        {
                            count++;
                            continue;
                        }
                        if (visElem is IVisualElem13)
                            ((IVisualElem13)visElem).GetRect(ref rec, false, true, true);
                        else
                            visElem.GetRect(ref rec, false, true);
                        count++;
                        // Resizing is expressed as dragging the bottom-right corner. The origin
                        // stays put and only width and/or height are replaced by the reference's.
                        // Example: rec (10,20,30,40) with reference size 50x60 and MakeSameWidth
                        // drags from (40,60) to (60,60).
                        Point recRightBottom = new Point(rec.X + rec.Width, rec.Y + rec.Height);
                        Point newRectBottom;
                        if (vcType == VisualCommandType.MakeSameWidth)
                            newRectBottom = new Point(rec.X + recInit.Width, rec.Y + rec.Height);
                        else if (vcType == VisualCommandType.MakeSameHeigth)
                            newRectBottom = new Point(rec.X + rec.Width, rec.Y + recInit.Height);
                        else
                            newRectBottom = new Point(rec.X + recInit.Width, rec.Y + recInit.Height);
                        ModifyPointVisualElemAction newaction = new ModifyPointVisualElemAction(this, FindElementId(visElem), recRightBottom, newRectBottom, nModifyMode, recRightBottom, 0);
                        // Redo applies the change immediately; the action is stored only so that
                        // PerformUndoActions can record it without applying it a second time.
                        newaction.Redo();
                        allActions[elemCount++] = newaction;
                        break;
                    case VisualCommandType.SizeToGrid:
                        int nGridSize = OptionHelper.GridSize;
                        // Both offsets start at zero, so nLeft and nTop below are simply the
                        // current left and top edges.
                        int nXMove = 0;
                        int nYMove = 0;
                        if (visElem is IVisualElem13)
                            ((IVisualElem13)visElem).GetRect(ref rec, false, true, true);
                        else
                            visElem.GetRect(ref rec, false, true);
                        int nLeft = rec.X + nXMove;
                        // Snaps to the nearer grid line. Integer division gives the line at or
                        // below the edge (for non-negative coordinates), G2 is the next line, and
                        // a tie goes to the lower one. Example with grid 10: left 14 gives 10 vs
                        // 20, and 4 <= 6 picks 10 (move -4); left 15 gives 5 <= 5 and also picks
                        // 10.
                        int nLeftG1 = (nLeft / nGridSize) * nGridSize;
                        int nLeftG2 = nLeftG1 + nGridSize;
                        if (nLeft - nLeftG1 <= nLeftG2 - nLeft)
                            nLeft = nLeftG1;
                        else
                            nLeft = nLeftG2;
                        nXMove = nLeft - rec.X;
                        int nTop = rec.Y + nYMove;
                        int nTopG1 = (nTop / nGridSize) * nGridSize;
                        int nTopG2 = nTopG1 + nGridSize;
                        if (nTop - nTopG1 <= nTopG2 - nTop)
                            nTop = nTopG1;
                        else
                            nTop = nTopG2;
                        nYMove = nTop - rec.Y;
                        // A move action is only created when the origin actually changes;
                        // otherwise that slot stays null.
                        if (nXMove != 0 || nYMove != 0)
                        {
                            MoveVisualElemAction moveAction
                                = new MoveVisualElemAction(this, FindElementId(visElem),
                                                           new Point(rec.X, rec.Y),
                                                           new Point(rec.X + nXMove, rec.Y + nYMove));
                            moveAction.Redo();
                            allActions[elemCount++] = moveAction;
                        }
                        // The rectangle is shifted by the snap move so that the right and bottom
                        // edges are snapped from the already moved position, and the resize starts
                        // from the corner after the move.
                        rec.X += nXMove;
                        rec.Y += nYMove;
                        Point rightBottom = new Point(rec.X + rec.Width, rec.Y + rec.Height);
                        Point newRightBottom = Point.Empty;
                        // The right and bottom edges are snapped like left and top, which changes
                        // width and height. Example with grid 10: a moved rectangle at X 10 with
                        // width 27 has right edge 37, which snaps to 40, giving width 30.
                        int nRight = rec.X + rec.Width;
                        int nRightG1 = (nRight / nGridSize) * nGridSize;
                        int nRightG2 = nRightG1 + nGridSize;
                        if (nRight - nRightG1 <= nRightG2 - nRight)
                            nRight = nRightG1;
                        else
                            nRight = nRightG2;
                        newRightBottom.X = nRight;
                        int nBottom = rec.Y + rec.Height;
                        int nBottomG1 = (nBottom / nGridSize) * nGridSize;
                        int nBottomG2 = nBottomG1 + nGridSize;
                        if (nBottom - nBottomG1 <= nBottomG2 - nBottom)
                            nBottom = nBottomG1;
                        else
                            nBottom = nBottomG2;
                        newRightBottom.Y = nBottom;
                        // The corner action is recorded even when the corner already lies on the
                        // grid, in which case its start and end points are equal.
                        ModifyPointVisualElemAction action
                            = new ModifyPointVisualElemAction(this, FindElementId(visElem),
                                                              rightBottom, newRightBottom, nModifyMode, rightBottom, 0);
                        action.Redo();
                        allActions[elemCount++] = action;
                        break;
                }
            }
            // bRedo is false because every action was already applied with Redo inside the loop.
            PerformUndoActions(allActions, false);
            UpdatePropertyView();
            Invalidate();
        }


        #endregion

        #region MakeSpacing

        /// <summary>
        /// Makes the spacing of the selected visual elements.
        /// </summary>
        /// <param name="vcType">
        /// MakeVerticalSpacingEqual / MakeHorizontalSpacingEqual make the spacing of the selected elements equal.
        /// IncreaseVerticalSpacing / IncreaseHorizontalSpacing increase the spacing of the selected elements by one pixel.
        /// DecreaseVerticalSpacing / DecreaseHorizontalSpacing decrease the spacing of the selected elements by one pixel.
        /// RemoveVerticalSpacing / RemoveHorizontalSpacing remove the spacing with respect to the selected elements.
        /// </param>
        public void MakeSpacing(VisualCommandType vcType)
        {
            if (GetObjectToModify() == null)
                return;
            // Starting at the integer extremes lets the first element set both bounds; afterwards
            // they hold the span of the selection along the chosen axis.
            int nMin = Int32.MaxValue;
            int nMax = Int32.MinValue;
            Rectangle rec = Rectangle.Empty;

            IVisualElem[] visualElems = CurrentVisualElemList.SelectedElements;

            List<PositionAndElement> listElements = new List<PositionAndElement>();
            // Sum of element sizes along the axis; the span minus this sum is the total free gap
            // to distribute.
            int elementsSpace = 0;

            // One slot per element, since every element receives at most one move.
            IUndoableAction[] allActions = new IUndoableAction[CurrentVisualElemList.SelectionCount];
            int nCount = 0;

            foreach (IVisualElem visElem in visualElems)
            {
                if (visElem is IVisualElem13)
                    ((IVisualElem13)visElem).GetRect(ref rec, false, true, true);
                else
                    visElem.GetRect(ref rec, false, true);
                switch (vcType)
                {
                    case VisualCommandType.MakeVerticalSpacingEqual:
                    case VisualCommandType.IncreaseVerticalSpacing:
                    case VisualCommandType.DecreaseVerticalSpacing:
                    case VisualCommandType.RemoveVerticalSpacing:
                        if (nMin > rec.Y)
                            nMin = rec.Y;
                        if (nMax < rec.Y + rec.Height)
                            nMax = rec.Y + rec.Height;
                        elementsSpace += rec.Height;
                        // Each element is stored together with its midpoint along the axis, which
                        // is the value the following sort works on.
                        listElements.Add(new PositionAndElement(rec.Y + rec.Height / 2, visElem));
                        break;
                    case VisualCommandType.MakeHorizontalSpacingEqual:
                    case VisualCommandType.IncreaseHorizontalSpacing:
                    case VisualCommandType.DecreaseHorizontalSpacing:
                    case VisualCommandType.RemoveHorizontalSpacing:
                        if (nMin > rec.X)
                            nMin = rec.X;
                        if (nMax < rec.X + rec.Width)
                            nMax = rec.X + rec.Width;
                        elementsSpace += rec.Width;
                        listElements.Add(new PositionAndElement(rec.X + rec.Width / 2, visElem));
                        break;
                }
            }
            listElements.Sort(new PositionComparer());
            // Equal gap = (span − total element size) / (count − 1). Example: heights 10, 20 and
            // 10 spanning 0 to 100 give (100 − 40) / 2 = 30.
            float nNewSpace = (nMax - nMin - ((float)elementsSpace)) / ((float)CurrentVisualElemList.SelectionCount - 1);
            // For the increase, decrease and remove commands, the anchor is the first entry of the
            // selection array, located in the sorted list; every other element shifts relative to
            // it. If it is not found, index 0 is used.
            int nInitialPositionIndex = 0;
            // Running position marking the end of the previous element plus the gaps placed so
            // far; it starts at the low end of the span.
            float nPlaceholderForElemMove = nMin;
            int i = 0;
            switch (vcType)
            {
                case VisualCommandType.IncreaseHorizontalSpacing:
                case VisualCommandType.DecreaseHorizontalSpacing:
                case VisualCommandType.RemoveHorizontalSpacing:
                case VisualCommandType.IncreaseVerticalSpacing:
                case VisualCommandType.DecreaseVerticalSpacing:
                case VisualCommandType.RemoveVerticalSpacing:
                    for (i = 0; i < listElements.Count; ++i)
                    {
                        if (listElements[i].Element == visualElems[0])
                        {
                            nInitialPositionIndex = i;
                            break;
                        }
                    }
                    break;
            }
            // The equal-spacing and remove loops below read rectangles with the second flag false,
            // unlike the first pass.
            i = 0;
            for (i = 0; i < listElements.Count; i++)
            {
                PositionAndElement pe = listElements[i];
                if (pe.Element is IVisualElem13)
                    ((IVisualElem13)pe.Element).GetRect(ref rec, false, false, true);
                else
                    pe.Element.GetRect(ref rec, false, false);
                // For equal spacing, the first and last elements in sorted order stay where they
                // are. The first only advances the running position past its own size.
                if ((vcType == VisualCommandType.MakeVerticalSpacingEqual ||
                     vcType == VisualCommandType.MakeHorizontalSpacingEqual) &&
                    (i == 0 || i == listElements.Count - 1))
                {
                    if (vcType == VisualCommandType.MakeVerticalSpacingEqual)
                        nPlaceholderForElemMove += rec.Height;
                    else
                        nPlaceholderForElemMove += rec.Width;
                }
                else
                {
                    int nXMove = 0;
                    int nYMove = 0;
                    switch (vcType)
                    {
                        case VisualCommandType.MakeVerticalSpacingEqual:
                            // Target = running position + gap, truncated to int; the move is
                            // target minus current Y. Continuing the example: the first element is
                            // at 0 with height 10, so the position is 10. The second, at Y 25 with
                            // height 20, gets target 40, moves 15, and the position becomes 10 +
                            // 20 + 30 = 60.
                            nYMove = (rec.Y - ((int)(nPlaceholderForElemMove + nNewSpace))) * -1;
                            nPlaceholderForElemMove += rec.Height + (int)nNewSpace;
                            break;
                        case VisualCommandType.MakeHorizontalSpacingEqual:
                            nXMove = (rec.X - ((int)(nPlaceholderForElemMove + nNewSpace))) * -1;
                            nPlaceholderForElemMove += rec.Width + (int)nNewSpace;
                            break;
                        case VisualCommandType.IncreaseVerticalSpacing:
                            // Each element moves by its number of sorted positions from the
                            // anchor, one pixel per step, so every gap grows by one pixel. With
                            // the anchor at index 1, index 0 moves −1 and index 2 moves +1.
                            if (i != nInitialPositionIndex)
                                nYMove = (i - nInitialPositionIndex);
                            break;
                        case VisualCommandType.DecreaseVerticalSpacing:
                            // Same distances with the opposite sign, so every gap shrinks by one
                            // pixel.
                            if (i != nInitialPositionIndex)
                                nYMove = (nInitialPositionIndex - i);
                            break;
                        case VisualCommandType.IncreaseHorizontalSpacing:
                            if (i != nInitialPositionIndex)
                                nXMove = (i - nInitialPositionIndex);
                            break;
                        case VisualCommandType.DecreaseHorizontalSpacing:
                            if (i != nInitialPositionIndex)
                                nXMove = (nInitialPositionIndex - i);
                            break;
                        case VisualCommandType.RemoveHorizontalSpacing:
                        case VisualCommandType.RemoveVerticalSpacing:
                            // For an element before the anchor, walk from the anchor back to it
                            // and add each gap: the top of the later element minus the bottom of
                            // the earlier one. The sum is the shift that closes all gaps in
                            // between. Example: anchor top 50 and preceding element bottom 40 give
                            // +10. Because rec is overwritten in the walk and the walk ends at
                            // index i, rec again holds this element's rectangle for the move
                            // below.
                            if (i < nInitialPositionIndex)
                            {
                                int nTmpPosition = 0;
                                for (int j = nInitialPositionIndex; j >= i; --j)
                                {
                                    PositionAndElement pe2 = listElements[j];
                                    if (pe2.Element is IVisualElem13)
                                        ((IVisualElem13)pe2.Element).GetRect(ref rec, false, false, true);
                                    else
                                        pe2.Element.GetRect(ref rec, false, false);
                                    if (vcType == VisualCommandType.RemoveVerticalSpacing)
                                    {
                                        if (j != nInitialPositionIndex)
                                            nYMove += nTmpPosition - (rec.Y + rec.Height);
                                        nTmpPosition = rec.Y;
                                    }
                                    else
                                    {
                                        if (j != nInitialPositionIndex)
                                            nXMove += nTmpPosition - (rec.X + rec.Width);
                                        nTmpPosition = rec.X;
                                    }
                                }
                            }
                            else if (i > nInitialPositionIndex)
                            {
                                // For an element after the anchor, walk forward and add the bottom
                                // of the previous element minus the top of the next, which yields
                                // a negative shift toward the anchor. Example: anchor bottom 70
                                // and next element top 80 give −10. As above, the walk ends with
                                // rec describing this element.
                                int nTmpPosition = 0;
                                for (int j = nInitialPositionIndex; j <= i; ++j)
                                {
                                    PositionAndElement pe2 = listElements[j];
                                    if (pe2.Element is IVisualElem13)
                                        ((IVisualElem13)pe2.Element).GetRect(ref rec, false, false, true);
                                    else
                                        pe2.Element.GetRect(ref rec, false, false);
                                    if (vcType == VisualCommandType.RemoveVerticalSpacing)
                                    {
                                        if (j != nInitialPositionIndex)
                                            nYMove += nTmpPosition - rec.Y;
                                        nTmpPosition = rec.Y + rec.Height;
                                    }
                                    else
                                    {
                                        if (j != nInitialPositionIndex)
                                            nXMove += nTmpPosition - rec.X;
                                        nTmpPosition = rec.X + rec.Width;
                                    }
                                }
                            }
                            break;
                    }
                    // Moves start from the rectangle left in rec, which is this element's for
                    // every command.
                    if (nXMove != 0 || nYMove != 0)
                    {
                        MoveVisualElemAction moveAction
                            = new MoveVisualElemAction(this, FindElementId(pe.Element),
                                                       new Point(rec.X, rec.Y),
                                                       new Point(rec.X + nXMove, rec.Y + nYMove));
                        moveAction.Redo();
                        allActions[nCount++] = moveAction;
                    }
                }
            }
            PerformUndoActions(allActions, false);
            UpdatePropertyView();
            Invalidate();
        }

        #endregion

        #region AlignSelection

        /// <summary>
        /// Aligns the selected visual elements according to a direction.
        /// </summary>
        /// <param name="nDirection">
        /// The numeric value must be in the range from 0 to 5.
        /// 0 Aligns the selected elements from left.
        /// 1 Aligns the selected elements from right.
        /// 2 Aligns the selected elements from the top.
        /// 3 Aligns the selected elements from the bottom.
        /// 4 Aligns the selected elements from the middle.
        /// 5 Aligns the selected elements from center.
        /// </param>
        public void AlignSelection(int nDirection)
        {
            if (GetObjectToModify() == null)
                return;
            // The extremes are replaced by the first element, so after the loop these four values
            // form the bounding box of the whole selection.
            int nMinX = Int32.MaxValue;
            int nMaxX = Int32.MinValue;
            int nMinY = Int32.MaxValue;
            int nMaxY = Int32.MinValue;
            int nMiddleX = 0, nMiddleY = 0;
            Rectangle recElement = Rectangle.Empty;
            IVisualElem[] aVisElems = CurrentVisualElemList.SelectedElements;


            IUndoableAction[] allActions = new IUndoableAction[CurrentVisualElemList.SelectionCount];
            int nCount = 0;

            //Get the dimension of the selection
            foreach (IVisualElem visElem in aVisElems)
            {
                if (visElem is IVisualElem13)
                    ((IVisualElem13)visElem).GetRect(ref recElement, false, false, true);
                else
                    visElem.GetRect(ref recElement, false, false);
                if (nMinX > recElement.X)
                    nMinX = recElement.X;
                if (nMaxX < recElement.X + recElement.Width)
                    nMaxX = recElement.X + recElement.Width;
                if (nMinY > recElement.Y)
                    nMinY = recElement.Y;
                if (nMaxY < recElement.Y + recElement.Height)
                    nMaxY = recElement.Y + recElement.Height;
            }
            // Integer midpoints of the bounding box, used by the centering directions.
            nMiddleX = (nMinX + nMaxX) / 2;
            nMiddleY = (nMinY + nMaxY) / 2;

            //Now align the selection
            foreach (IVisualElem visElem in aVisElems)
            {
                int nXMove = 0;
                int nYMove = 0;
                if (visElem is IVisualElem13)
                    ((IVisualElem13)visElem).GetRect(ref recElement, false, false, true);
                else
                    visElem.GetRect(ref recElement, false, false);

                // Direction 0 aligns left edges to the box's left, 1 right edges, 2 tops, 3
                // bottoms, 5 horizontal centres and 4 vertical centres. Any other value moves
                // nothing. Example for 5: a box from 10 to 110 has middle 60; an element at X 20
                // with width 30 has centre 35 and moves 25.
                switch (nDirection)
                {
                    case 0:
                        nXMove = nMinX - recElement.X;
                        break;
                    case 1:
                        nXMove = nMaxX - (recElement.X + recElement.Width);
                        break;
                    case 2:
                        nYMove = nMinY - recElement.Y;
                        break;
                    case 3:
                        nYMove = nMaxY - (recElement.Y + recElement.Height);
                        break;
                    case 5:
                        nXMove = nMiddleX - (recElement.X + recElement.Width / 2);
                        break;
                    case 4:
                        nYMove = nMiddleY - (recElement.Y + recElement.Height / 2);
                        break;
                }
                // Elements already aligned get no action and leave their slot null.
                if (nXMove != 0 || nYMove != 0)
                {
                    MoveVisualElemAction moveAction
                        = new MoveVisualElemAction(this, FindElementId(visElem),
                                                   new Point(recElement.X, recElement.Y),
                                                   new Point(recElement.X + nXMove, recElement.Y + nYMove));
                    moveAction.Redo();
                    allActions[nCount++] = moveAction;
                }
            }
            PerformUndoActions(allActions, false);
            UpdatePropertyView();
            Invalidate();
        }
        #endregion

        #region Order

        /// <summary>
        /// Orders the visual elements according the passed parameter value.
        /// </summary>
        /// <param name="bInFront">
        /// The bInFront parameter can have the following values
        /// true Moves the visual element (one or selected group) at its current position, just one step in front.
        /// false - Moves the visual element (one or selected group) at its current position, just one step behind.
        /// </param>
        public void Order(bool bInFront)
        {
            if (GetObjectToModify() == null)
                return;

            IVisualElem[] aVisElems = CurrentVisualElemList.SelectedElements;
            bool bAllElementsHaveSameParent = false;

            // When every selected element shares the same nested parent, reordering happens inside
            // that group through MoveElementsInGroupOrder. The parent is taken from the last
            // selected element. The final false argument distinguishes this call from OrderByOne,
            // which passes true.
            if (HasSameNestedElementParent(aVisElems, out bAllElementsHaveSameParent) && bAllElementsHaveSameParent)
            {
                IVisualElem visElem = null;
                List<Guid> visElemList = new List<Guid>();
                foreach (IVisualElem elem in aVisElems)
                {
                    visElem = elem;
                    visElemList.Add(elem.Identification);
                }
                MoveElementsInGroupOrder(((IVisualElem13)visElem).NestedElementParent.Identification, visElemList.ToArray(), bInFront, false);
                UpdatePropertyView();
                Invalidate();
            }
            else
            {
                // Two slots per element: one removal and one re-add or insert.
                IUndoableAction[] actions = new IUndoableAction[CurrentVisualElemList.SelectionCount * 2];
                int i = 0;
                int j = 0;
                // Elements are handled in selection-array order. Moving in front appends each one
                // at the current end of the list. Moving behind inserts them at indices 0, 1, 2
                // and so on, so they keep their selection order at the start of the list.
                foreach (IVisualElem visElem in aVisElems)
                {
                    RemoveVisualElemAction removeAction
                        = new RemoveVisualElemAction(this, visElem,
                                                     CurrentVisualElemList.FindElement(visElem), FindElementId(visElem));

                    removeAction.Redo();
                    actions[i++] = removeAction;
                    if (bInFront)
                    {
                        AddVisualElemAction addAction
                            = new AddVisualElemAction(this, visElem, CurrentVisualElemList.Count);
                        addAction.Redo();
                        actions[i++] = addAction;
                    }
                    else
                    {
                        InsertVisualElemAction insertAction
                            = new InsertVisualElemAction(this, visElem, j, FindElementId(visElem));
                        insertAction.Redo();
                        actions[i++] = insertAction;
                        j++;
                    }
                }
                PerformUndoActions(actions, false);
                UpdatePropertyView();
                Invalidate();
            }
        }

        #endregion

        #region OrderbyOne

        /// <summary>
        /// Orders the visual elements according the passed parameter value.
        /// </summary>
        /// <param name="bInFront">
        /// The bInFront parameter can have the following values
        /// true Moves the visual element (one or selected group) at its current position just one step behind.
        /// false - Moves the visual element (one or selected group) at its current position just one step in front.
        /// </param>
        public void OrderByOne(bool bInFront)
        {
            int i;
            IVisualElem visElem;
            bool bCanBeExchanged = false;

            if (GetObjectToModify() == null)
                return;

            IVisualElem[] aVisElems = CurrentVisualElemList.SelectedElements;
            bool bAllElementsHaveSameParent = false;

            if (HasSameNestedElementParent(aVisElems, out bAllElementsHaveSameParent) && bAllElementsHaveSameParent)
            {
                visElem = null;
                List<Guid> visElemList = new List<Guid>();
                foreach (IVisualElem elem in aVisElems)
                {
                    visElem = elem;
                    visElemList.Add(elem.Identification);
                }
                MoveElementsInGroupOrder(((IVisualElem13)visElem).NestedElementParent.Identification, visElemList.ToArray(), bInFront, true);
                UpdatePropertyView();
                Invalidate();
            }
            else
            {
                IUndoableAction[] actions = new IUndoableAction[CurrentVisualElemList.SelectionCount * 2];
                int i2 = 0;

                // The list is scanned from the end. bCanBeExchanged turns true once an unselected
                // element has been seen, so selected elements already at the end stay put. Every
                // other selected element is removed and reinserted at i + 1, swapping places with
                // its neighbour. Example: [A, B*, C] becomes [A, C, B]. Scanning downward means a
                // moved element is not visited again.
                if (bInFront)
                {
                    for (i = CurrentVisualElemList.Count - 1; i >= 0; --i)
                    {
                        if (!CurrentVisualElemList.GetVisualElem(i).Selected)
                            bCanBeExchanged = true;
                        else
                        {
                            if (bCanBeExchanged == true)
                            {
                                visElem = CurrentVisualElemList.GetVisualElem(i);
                                RemoveVisualElemAction removeAction
                                    = new RemoveVisualElemAction(this, visElem,
                                                                 CurrentVisualElemList.FindElement(visElem), FindElementId(visElem));
                                removeAction.Redo();
                                actions[i2++] = removeAction;

                                InsertVisualElemAction insertAction
                                    = new InsertVisualElemAction(this, visElem, i + 1, FindElementId(visElem));
                                insertAction.Redo();
                                actions[i2++] = insertAction;
                            }
                        }
                    }
                }
                else
                {
                    // Mirror of the loop above: the scan runs from the start, and a selected
                    // element that follows an unselected one is reinserted at i − 1. Example: [A,
                    // B*, C] becomes [B, A, C].
                    for (i = 0; i < CurrentVisualElemList.Count; ++i)
                    {
                        if (!CurrentVisualElemList.GetVisualElem(i).Selected)
                            bCanBeExchanged = true;
                        else
                        {
                            if (bCanBeExchanged == true)
                            {
                                visElem = CurrentVisualElemList.GetVisualElem(i);
                                RemoveVisualElemAction removeAction
                                    = new RemoveVisualElemAction(this, visElem,
                                                                 CurrentVisualElemList.FindElement(visElem), FindElementId(visElem));
                                removeAction.Redo();
                                actions[i2++] = removeAction;

                                InsertVisualElemAction insertAction
                                    = new InsertVisualElemAction(this, visElem, i - 1, FindElementId(visElem));
                                insertAction.Redo();
                                actions[i2++] = insertAction;
                            }
                        }
                    }
                }
                PerformUndoActions(actions, false);
                UpdatePropertyView();
                Invalidate();
            }
        }

        #endregion

        #endregion

        #region IEditorView Members

        /// <summary>
        /// The editor control itself is returned, and it is also the only pane.
        /// </summary>
        public System.Windows.Forms.Control Control
        {
            get { return this; }
        }

        public System.Windows.Forms.Control[] Panes
        {
            get { return new System.Windows.Forms.Control[] { this }; }
        }

        public Icon LargeIcon
        {
            // The large icon is the same icon as SmallIcon.
            get { return this.SmallIcon; }
        }

        public string Caption
        {
			// The caption is the name of the meta object identified by _nProjectHandle and
			// _objectGuid.
			get { return APEnvironment.ObjectMgr.GetMetaObjectStub( _nProjectHandle, _objectGuid).Name; }
		}

		public string Description
		{
			get
			{
				// Two lines: the object's full name, then the online-state text built from the
				// online application and instance path.
				return string.Format("{0}\r\n{1}", APEnvironment.ObjectMgr.GetFullName( _nProjectHandle, _objectGuid ), PELTELOR.ElreVia.Utilities.StringHelper.GetOnlineStateString(_onlineState.OnlineApplication, _onlineState.InstancePath) );
			}
		}

        public DockingPosition DefaultDockingPosition
        {
            get { return DockingPosition.Floating; }
        }

        #endregion

        #region Vertical Follow-up Helper

        /// <summary>
        /// Wraps the actions into one compound entry of _undoMgr so that a single undo reverts all
        /// of them. With bRedo true, each action is applied before it is added; with false, the
        /// caller must already have applied them. Null entries are skipped, which lets callers pass
        /// arrays sized for the maximum number of actions.
        /// </summary>
        internal void PerformUndoActions(IEnumerable<IUndoableAction> actions, bool bRedo)
        {
            Debug.Assert(actions != null);

            try
            {
                _undoMgr.BeginCompoundAction(String.Empty);
                foreach (IUndoableAction action in actions)
                {
                    if (action != null)
                    {
                        if (bRedo)
                            action.Redo();
                        _undoMgr.AddAction(action);
                    }
                }
            }
            catch
            {
                // On failure, Undo is called on every non-null action in the sequence. Errors
                // during this rollback are swallowed, and the original exception is rethrown.
                try
                {
                    foreach (IUndoableAction action in actions)
                    {
                        if (action != null)
                            action.Undo();
                    }
                }
                catch { }
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the compound action opened above is closed
                // either way.
                _undoMgr.EndCompoundAction();
            }
        }

        /// <summary>
        /// Looks for the first top-level property node whose type node carries an EditorType
        /// attribute equal to "Image" (case-insensitive). It then submits stImageID as that node's
        /// new value through OnPropertiesChanged, the same path a property edit takes. If no such
        /// node exists, nothing changes.
        /// </summary>
        internal void SetImageRect(string stImageID, IVisualElem6 elem6)
        {
            IPropertyViewNode2 root = (IPropertyViewNode2)elem6.GetPropertyRootNode();
            IPropertyViewNode imageNode = null;
            for (int i = 0; i < root.ChildCount; i++)
            {
                IPropertyViewNode node = root.GetChild(i);
                ITypeNode typeNode = elem6.GetTypeNodeByObject(node);
                if (typeNode != null && typeNode.Attributes != null && typeNode.Attributes.HasAttribute("EditorType") &&
                    String.Compare(typeNode.Attributes.GetAttributeValue("EditorType").ToString(), "Image", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    imageNode = node;
                    break;
                }
            }

            if (imageNode != null)
            {
                IPropertyViewNode[] nodes = new IPropertyViewNode[] { imageNode };
                ArrayList arlValues = new ArrayList();
                arlValues.Add(stImageID);
                PropertyViewModelEventArgs args = new PropertyViewModelEventArgs(nodes, arlValues);
                OnPropertiesChanged(null, args);
            }
        }

        /// <summary>
        /// The frame and image dialogs exclude each other, while the trend check runs for every
        /// element.
        /// </summary>
        internal void ScheduleOpenElementSpecificConfigurationDialog(IVisualElem visElem)
        {
            // Check if we have inserted a frame, image or trend.
            if (visElem.IsFrame)
                ScheduleOpenFrameSelectionDialog();
            else if (visElem.ElementName == "Image")
                ScheduleChooseImageDialog();
            ScheduleOpenTrendRecordingEditorIfNecessary(visElem);
        }

		/// <summary>
		/// Adds a visual elment and an undo action that allow the user to undo and revert the performed changes.
		/// If the visual element is a compound element, all GUIDs in the element will be changed to newly generated GUIDs.
		/// Static visual elements will get the passed instance name.
		/// </summary>
        /// <param name="optCreator"> The creator object for visual elements. </param>
        /// <param name="visElem"> The visual element that should be added. </param>
        /// <param name="bUpdate"> Indicates if the view should be updated after having added the element.</param>
		/// <returns> true on success </returns>
		public bool AddVisualElement(IVisualElementCreator optCreator, IVisualElem visElem, bool bUpdate)
		{
			// Uses the current visual object's unique identifier as the instance name.
			return this.AddVisualElement(optCreator, visElem, bUpdate, CurrentVisualObject.UniqueIdentifier);
		}

		/// <summary>
		/// Adds a visual elment and an undo action that allow the user to undo and revert the performed changes.
		/// If the visual element is a compound element, all GUIDs in the element will be changed to newly generated GUIDs.
		/// Static visual elements will get the passed instance name.
		/// </summary>
		/// <param name="optCreator"> The creator object for visual elements. </param>
		/// <param name="visElem"> The visual element that should be added. </param>
		/// <param name="bUpdate"> Indicates if the view should be updated after having added the element.</param>
		/// <param name="stInstanceName"> The instance name.</param>
		/// <returns> true on success </returns>
		internal bool AddVisualElement(IVisualElementCreator optCreator, IVisualElem visElem, bool bUpdate, string stInstanceName)
		{
            // this string helps to output good error messages that blame the right visual element description file
            string stTypeName = "<unknown>";
			// The finally block below clears the re-entry flag when this method exits, whether by
			// return or by exception.
			try
			{
				// A call made while an add is in progress returns false without doing anything.
				if (_bInAddVisualElement)
					return false;
				_bInAddVisualElement = true;

				if (GetObjectToModify() == null)
					return false;

                // This ArgumentNullException is caught by the general handler below, so the caller
                // receives false and an error message is stored instead of an exception.
                if (visElem == null && optCreator == null)
                    throw new ArgumentNullException("An IVisualElementCreator must be passed when no element instance is passed", "optCreator");

                DevelopmentVersionAssertion(CurrentVisualMetaObject.IsToModify);

                // The unique id is read once and used either for creating the element or, for
                // IVisualElem6, assigned to the element that was passed in.
                int nUniqueId = this.UniqueId;
                if (visElem == null)
                {
                    // Creators implementing IVisualElementCreator2 also receive the project
                    // handle.
                    if (optCreator is IVisualElementCreator2)
                        visElem = ((IVisualElementCreator2)optCreator).Create(stInstanceName, nUniqueId, ProjectHandle, ObjectGuid, true, _hotkeysProvider, CurrentHotkeysConfiguration);
                    else
                        visElem = optCreator.Create(stInstanceName, nUniqueId, ObjectGuid, true, _hotkeysProvider, CurrentHotkeysConfiguration);
                }
                else
                {
                    visElem.InstanceName = stInstanceName;
                    if (visElem is IVisualElem6)
                        ((IVisualElem6)visElem).Id = nUniqueId;
                }
                // Kept so that the error message in the catch block names the element type.
                stTypeName = visElem.TypeName;

                if (visElem != null)
				{
					// The element is prepared for reading, attached and given its initial values
					// before the add action is created.
					AssignToElementForReading(visElem);
					AttachToElement(visElem);

                    DetermineInitialValues(visElem);

					AddVisualElemAction addVisElementAction
						= new AddVisualElemAction(this, visElem, CurrentVisualElemList.Count);
					IUndoableAction[] allActions = new IUndoableAction[] { addVisElementAction };
					// Unlike the layout commands, the add action has not been applied yet, so
					// PerformUndoActions is asked to apply it (bRedo true).
					PerformUndoActions(allActions, true);

                    // Grouping depends on whether Shift is currently pressed.
                    GroupOrUngroupIfNecessary(ShiftPressed);

					if (bUpdate)
					{
						UpdatePropertyView();
						Invalidate();
					}
				}

                // These helpers run after the add has been recorded as its own undo step. The
                // trend GUID is determined before the three trend insert helpers run, so
                // _gdApplicationForTrendRecording is already set when they are called.
                InsertTraceLibraryIfNecessary(visElem);
                AddSystemTextlistIfNecessary(visElem);

                DetermineAppGuidForTrendRecordingIfNecessary(visElem);

                InsertTrendStorageAccessLibraryIfNecessary(visElem);
                InsertTrendRecordingManagerIfNecessary(visElem);
                InsertTrendRecordingIfNecessary(visElem);

                // Configuration dialogs are scheduled only when the caller asked for a view
                // update.
                if (bUpdate)
                    ScheduleOpenElementSpecificConfigurationDialog(visElem);
                return true;
			}
            catch (ShowInMessageBoxException ex)
            {
                // Exceptions of this type are shown directly in a message box; all other
                // exceptions become an error entry in the message storage that names stTypeName.
                APEnvironment.MessageService.Error(ex.Message, "AddVisualElementExceptionToExplicitlyShow");
                return false;
            }
            catch (Exception ex)
			{
                string stMessage = string.Format(APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), nameof(Strings.AddingElementError_Pattern)), stTypeName, ex.Message);
                APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error, stMessage));
                return false;
			}
			finally
			{
				_bInAddVisualElement = false;
			}
		}

        /// <summary>
        /// If we've inserted a trend we have to determine it's application GUID.
        /// </summary>
        /// <param name="visElem">A newly inserted visual element, may be no trend at all.</param>
        private void DetermineAppGuidForTrendRecordingIfNecessary(IVisualElem visElem)
        {
            // Only elements named "Trend" whose type name is VisuFbElemTrend (case-insensitive)
            // are handled; for every other element this method does nothing.
            if (visElem.ElementName == "Trend" &&
                visElem.TypeName.Equals("VisuFbElemTrend", StringComparison.OrdinalIgnoreCase))
            {
                // Finds the application that owns this visualization; without one,
                // _gdApplicationForTrendRecording is left unchanged.
                IMetaObjectStub owningApp = APEnvironment.ObjectMgrUtilities.FindOwningObject(_metaObject.ProjectHandle, _metaObject.ObjectGuid, typeof(IApplicationObject));

                if (owningApp != null)
                {
                    Guid gdDataSourceApp = DetermineAppGuidForTrendRecording(owningApp.ObjectGuid);
                    // If the data source points to a different application, the user is asked
                    // whether to use it. The default is No, and any answer other than Yes falls
                    // back to the owning application.
                    if (!owningApp.ObjectGuid.Equals(gdDataSourceApp))
                    {
                        string stVisuApp = APEnvironment.ObjectMgrUtilities.GetFullApplicationName(owningApp);
                        IMetaObjectStub dataSourceApp = APEnvironment.ObjectMgr.GetMetaObjectStub(owningApp.ProjectHandle, gdDataSourceApp);

                        string stDataSourceApp = APEnvironment.ObjectMgrUtilities.GetFullApplicationName(dataSourceApp);
                        string stQuestion = String.Format(Strings.InsertTrendRecordingObjectsInRemoteApplication_Message, stDataSourceApp, stVisuApp);

                        if (PromptResult.Yes != APEnvironment.MessageService.Prompt(stQuestion, PromptChoice.YesNo, PromptResult.No, "VisualEditor_InsertTrendRecordingObjectsInRemoteApplication_Prompt"))
                            gdDataSourceApp = owningApp.ObjectGuid;
                    }

                    // Set both when the owning application and when another application is chosen.
                    _gdApplicationForTrendRecording = gdDataSourceApp; 
                }
            }
        }

		/// <summary>
        /// Trend recording editor uses a data source. Usually data sources refer to the application the visualization belongs to.
        /// However, when there already exist an application which has a trend recording object, 
        /// the data source should refer to this trend recording object. 
        /// This method determines the proper application for the data source. 
        /// </summary>
        /// <param name="gdAppVisu">GUID of the application the visualization belongs to.</param>
        /// <returns> The application the data source should refer to. This may be the visulalization application itself.</returns>
        private Guid DetermineAppGuidForTrendRecording(Guid gdAppVisu)
        {
            // The result defaults to the visualization's own application.
            Guid gdDataSourceApp = gdAppVisu;

            IDataSourceObject dataSourceObject = null;
            // Scans every data-source object in the project and keeps the first one that shares
            // the same application parent as this visualization.
            List<IObject> dataSourceObjects = new List<IObject>(APEnvironment.ObjectMgrUtilities.GetAllObjects(_metaObject.ProjectHandle, typeof(IDataSourceObject)));
            if(dataSourceObjects != null && 0 < dataSourceObjects.Count)
            {
                bool found = false;
                int nIndex = 0;
                while(!found && nIndex < dataSourceObjects.Count)
                {
                    found = APEnvironment.ObjectMgrUtilities.HaveSameParent(_metaObject, dataSourceObjects[nIndex].MetaObject, typeof(IApplicationObject));
                    if(found)
                    {
                        dataSourceObject = dataSourceObjects[nIndex] as IDataSourceObject;
                    }
                    else
                    {
                        nIndex++;
                    }
                }
            }

            // The first configuration argument that parses as a GUID and refers to an object whose
            // type is an application wins. Example: with arguments ["x", <application GUID>],
            // index 1 is used. If none matches, the visualization's application is returned.
            if(dataSourceObject != null)
            {
                IParameterizableDataSourceProvider2 provider = dataSourceObject.Provider as IParameterizableDataSourceProvider2;
                if(provider != null)
                {
                    string[] configurationArguments = provider.ConfigurationArguments;
                    if (configurationArguments != null)
                    {
                        bool foundRecordingApp = false;
                        int nIndex = 0;
                        Guid gdRecordingApp = Guid.Empty;
                        while (nIndex < configurationArguments.Length && !foundRecordingApp)
                        {
                            if (Guid.TryParse(configurationArguments[nIndex], out gdRecordingApp))
                            {
                                // Check if we really have an application here.
                                IMetaObjectStub recordingApp = APEnvironment.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, gdRecordingApp);
                                foundRecordingApp = typeof(IApplicationObject).IsAssignableFrom(recordingApp.ObjectType);
                            }
                            if (!foundRecordingApp)
                                nIndex++;
                        }
                        if (foundRecordingApp)
                            gdDataSourceApp = gdRecordingApp;
                    }
                }
            }
            return gdDataSourceApp;
        }
		#endregion
	}
}
