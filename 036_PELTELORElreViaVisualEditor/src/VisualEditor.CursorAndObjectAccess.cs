/*
 * Chooses the mouse cursor during editing, snaps move offsets to the grid, and manages the visual
 * object in read or modify mode. The meta object is cached in _metaObject: GetObjectToRead fetches
 * a read-only one on demand, GetObjectToModify replaces it with a writable one and carries over
 * per-element edit states, and DoSave writes it back and clears it so the next access reads again.
 * When _objectCopy is set by SetObjectDirect, CurrentVisualObject returns that copy and
 * GetObjectToModify returns null. The _bDuringSave and _bDuringReload flags make Reload return
 * early while a save or another reload is running. GetSelection and Select translate between the
 * property view selection and a packed source position.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Attributes;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Dialogs;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.PropertyView;
using PELTELOR.ElreVia.Core.References;
using PELTELOR.ElreVia.Core.Text;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.Numeric;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.OnlineExpressionInterpreter;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VarDeclObject;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualPaintCommands;
using PELTELOR.ElreVia.VisuGenerated;

namespace PELTELOR.ElreVia.VisualEditor
{
	public partial class VisualEditor : UserControl, IVisualEditor3
	{
        #region Mouseclicks, Element-Actions, ...

        #region Tools

        /// <summary>
        /// Walks the element and its nested elements depth-first, deselecting each element whose
        /// type is not installed and reporting it as a missing-element warning for this object;
        /// nested elements are still visited below a deselected one.
        /// </summary>
        private void RecursiveCheckSelectionForInstalledElements(IVisualElem elem)
		{
			Debug.Assert(elem != null);
			if (!Utilities.IsElementInstalled(elem.TypeName))
			{
				elem.Selected = false;
				_missingElementsReporting.ReportMissing(elem.ElementName, _metaObject.ProjectHandle, _metaObject.ObjectGuid, Severity.Warning);
			}
			IVisualElem5 nestingElem;
			IVisualElem[] nestedElems;
			if (Utilities.IsNestedElement(elem, out nestingElem, out nestedElems))
			{
				foreach (IVisualElem nested in nestedElems)
				{
					RecursiveCheckSelectionForInstalledElements(nested);
				}
			}
		}

        /// <summary>
        /// Adjusts the passed offset to be at least the grid size
        /// </summary>
        /// <param name="xOff">offset x direction</param>
        /// <param name="yOff">offset y direction</param>
        private void GetGridOffset(ref int xOff, ref int yOff)
        {
            bool bGridActive = OptionHelper.GridActive;
            int nGridSize = OptionHelper.GridSize;

            // rcSelect receives the rectangle from GetSurroundingRect, and the range checks below
            // run on it before any grid snapping.
            Rectangle rcSelect = Rectangle.Empty;
            GetSurroundingRect(ref rcSelect);
			// A move that would take the left or top edge past -5000 is cancelled for that axis,
			// not clamped: X = -4990 with xOff = -20 gives -5010, so xOff becomes 0.
			if (xOff < 0 && (rcSelect.X + xOff < -5000))
				xOff = 0;
			if (yOff < 0
                && rcSelect.Y + yOff < -5000)
				yOff = 0;

            // The right edge is compared with the display width in unzoomed units, so at zoom 2 a
            // 1000-pixel-wide display allows edges up to 500; a move beyond that is cancelled.
            if(xOff > 0) 
            {
				if ((rcSelect.X + rcSelect.Width + xOff) > DisplayRectangle.Width / _fZoomFactor)
					xOff = 0;
            }

            if (yOff > 0)
            {
				if ((rcSelect.Y + rcSelect.Height + yOff) > DisplayRectangle.Height / _fZoomFactor)
					yOff = 0;
            }

            // Snapping runs only with an active grid larger than 1, and it uses the selection
            // rectangle of the element list, not rcSelect.
            if (bGridActive && nGridSize > 1 && CurrentVisualElemList != null)
            {
                Rectangle rcOldSel = Rectangle.Empty;
                CurrentVisualElemList.GetSelectionRect(ref rcOldSel);

                int x = rcOldSel.X + xOff;

                // Snaps the new left edge to the nearest grid multiple, rounding ties down. With
                // grid 10, X = 23 and xOff = 5: x = 28, nstart = 20, 8 > 2 so x = 30 and xOff
                // becomes 7. With x = 25, 5 > 5 is false, so x = 20. For negative x, integer
                // division truncates toward zero, so nstart lies above x and the comparison picks
                // nstart.
                int nstart = (x / nGridSize) * nGridSize;

                if (x - nstart > nstart + nGridSize - x)
                    x = nstart + nGridSize;
                else
                    x = nstart;

                xOff = x - rcOldSel.X;


                // Same snapping for the vertical axis, using the top edge of the selection
                // rectangle.
                int y = rcOldSel.Y + yOff;

                nstart = (y / nGridSize) * nGridSize;

                if (y - nstart > nstart + nGridSize - y)
                    y = nstart + nGridSize;
                else
                    y = nstart;

                yOff = y - rcOldSel.Y;
            }
        }


        private void UpdateStatusByPos(int x, int y, int nElement)
        {
        }

		/// <summary>
		/// The callbacks only record whether the pending action would group or ungroup. The ungroup
		/// callback also stores the group and affected elements in the renderer's UngroupingInfo.
		/// The cursor shows ungrouping only when no grouping was reported.
		/// </summary>
		private void SetCursorAndUngroupInfo(int x, int y, bool bShift, bool bControl)
		{
			bool doUngroup = false, doGroup = false;
			CheckForGroupUngroupAction(bShift,
				(Guid group, IEnumerable<Guid> affectedElems) =>
				{
					doGroup = true;
				},
				(Guid group, IEnumerable<Guid> affectedElems, bool moveOnly) =>
				{
					doUngroup = true;
					_offlineRenderer.UngroupingInfo.Set(group, affectedElems);
				});
			SetCurrentCursor(x, y, doGroup || doUngroup, doUngroup && !doGroup, bShift, bControl);
		}

		/// <summary>
		/// Sets the cursor with no group or ungroup hint, so a drag shows the plain pan cursor.
		/// </summary>
		private void SetCurrentCursor(int x, int y, bool bShift, bool bControl)
		{
			SetCurrentCursor(x, y, false, false, bShift, bControl);
		}

        private void SetCurrentCursor(int x, int y, bool groupOrUngroup, bool ungroup, bool bShift, bool bControl)
        {
            Cursor cursor;
            CursorState state = CursorState.Normal;
            // The element list supplies the cursor for the hit position.
            cursor = CurrentVisualElemList.GetCursor(x, y, ref state);
            // With Shift or Control held, the text cursor is replaced by the move cursor.
            if(cursor == Cursors.IBeam && (bShift || bControl))
                cursor = Cursors.SizeAll;

            // While an object drag is active, a pan cursor overrides the element's cursor. PanAdd
            // means grouping, PanRemove means ungrouping, and plain Pan means neither.
            if (_dragInfo.ObjectDrag != DragType.IDLE)
			{
				if (groupOrUngroup)
				{
					cursor = (ungroup) ? VisuCursors.PanRemove : VisuCursors.PanAdd;
				}
				else
				{
					cursor = VisuCursors.Pan;
				}
			}

            // Falls back to UpArrow when the element list returned no cursor.
            if(cursor == null)
                cursor = Cursors.UpArrow;

            this.Cursor = cursor;
        }

        #endregion

        #endregion

        #region VisualEditor-Control

        #region Properties

        internal IVisualElemList CurrentVisualElemList
        {
            get
            {
                // Each access goes through CurrentVisualObject and can therefore trigger a read of
                // the object.
                return CurrentVisualObject.VisualElemList;
            }
        }

		public IVisualObject CurrentVisualObject
		{
			get
			{
				// A copy set by SetObjectDirect takes precedence. Otherwise the meta object is
				// read on demand, and _objectAccess resolves the visual object from it.
				if (_objectCopy != null)
					return _objectCopy;
				Debug.Assert(!_duringSelectOnlineState, "see comment on _duringSelectOnlineState");
				GetObjectToRead();
				Debug.Assert(_metaObject != null);
				Debug.Assert(_objectAccess != null);
				return _objectAccess.GetObject(_metaObject);
			}
		}

		public IMetaObject CurrentVisualMetaObject
		{
			get { return _metaObject; }
			set { _metaObject = value; }
		}

		public int SelectionCount
		{
			get { return CurrentVisualElemList.SelectionCount; }
		}

		public Guid ObjectGuid
		{
			get { return _objectGuid; }
		}

		public int ProjectHandle
		{
			get { return _nProjectHandle; }
		}
        #endregion

		#region Object access

		/// <summary>
		/// Only when nothing is cached does this create a new VisualObjectAccess and fetch a
		/// read-only meta object. Later calls return the cached instance, whether it is read-only
		/// or writable.
		/// </summary>
		public IMetaObject GetObjectToRead()
		{
			if (_metaObject == null)
			{
				_objectAccess = new VisualObjectAccess(this);
				_metaObject = APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, _objectGuid);
			}
			return _metaObject;
		}

		private bool IsSelectedElemForPropertyView(IVisualElem elem)
		{
			// Linear search of the ids last selected in the property view; a null or empty array
			// matches nothing.
			if (_lastPropertyViewSelectedIds == null || _lastPropertyViewSelectedIds.Length == 0)
				return false;
			foreach (Guid id in _lastPropertyViewSelectedIds)
			{
				if (id == elem.Identification)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Collects edit states of elements that are selected or shown in the property view, keyed
		/// by Identification and including nested ones. Dictionary.Add throws on a repeated id, and
		/// GetObjectToModify's catch turns that into null. A nested element that is not
		/// IVisualElem6 ends the descent for its subtree.
		/// </summary>
		private void HandleAddEditStateRecursive(IVisualElem6 elem, Dictionary<Guid, IVisualElemEditState> dictEditStates)
		{
			if (elem == null)
				return;
			if (((IVisualElem)elem).Selected || IsSelectedElemForPropertyView(elem))
			{
				dictEditStates.Add(((IVisualElem)elem).Identification, elem.EditState);
			}
			IVisualElem[] nestedElems = ((IVisualElem5)elem).NestedElements;
			if (nestedElems != null && nestedElems.Length != 0)
			{
				foreach (IVisualElem nested in nestedElems)
				{
					HandleAddEditStateRecursive(nested as IVisualElem6, dictEditStates);
				}
			}
		}

		/// <summary>
		/// Restores edit states by matching Identification; elements without an entry keep their
		/// current state.
		/// </summary>
		private void HandleSetEditStateRecursive(IVisualElem6 elem, Dictionary<Guid, IVisualElemEditState> dictEditStates)
		{
			if (elem == null)
				return;
			IVisualElemEditState editState;
			if (dictEditStates.TryGetValue(((IVisualElem)elem).Identification, out editState))
			{
				elem.EditState = editState;
			}
			IVisualElem[] nestedElems = ((IVisualElem5)elem).NestedElements;
			if (nestedElems != null && nestedElems.Length != 0)
			{
				foreach (IVisualElem nested in nestedElems)
				{
					HandleSetEditStateRecursive(nested as IVisualElem6, dictEditStates);
				}
			}
		}

		/// <summary>
		/// Returns the writable meta object, or null when in copy mode, vetoed by a protector,
		/// online, or failing. It is intended to be called before any change to the object.
		/// </summary>
		public IMetaObject GetObjectToModify()
		{
			try
			{
				if (_objectCopy != null)
					return null;
				// The protection check needs the object itself, so it uses the cached meta object
				// or reads one just for this.
				IMetaObject metaObject = (_metaObject != null) ? _metaObject : APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, _objectGuid);
				if (metaObject.Object is IGenerateableObject)
				{
					MetaObjectCancelEventArgs args = new MetaObjectCancelEventArgs(metaObject);
					// Any protector can veto by setting args.Exception, and the first veto stops
					// the loop and returns null.
					foreach (IGeneratedObjectProtector protector in APEnvironment.GeneratedObjectProtectors)
					{
						protector.CheckPermissionToModify(Editor, args);
						if (args.Exception != null)
							return null;
					}
				}
				if (_metaObject != null && APEnvironment.ObjectMgr.IsObjectToModify(_metaObject))
					return _metaObject;
				if (IsOnline())
					return null;

				// Edit states are captured from the read-only elements before the meta object is
				// replaced, then reapplied by id to the elements of the writable object.
				Dictionary<Guid, IVisualElemEditState> editStates = new Dictionary<Guid, IVisualElemEditState>();
				GetObjectToRead();
				if (_metaObject != null)
				{
					foreach (IVisualElem elem in (IEnumerable)CurrentVisualElemList)
					{
						HandleAddEditStateRecursive(elem as IVisualElem6, editStates);
					}
				}
				// _editorCtx is cleared before switching to the writable meta object.
				_editorCtx = null;
				_metaObject = APEnvironment.ObjectMgr.GetObjectToModify(_nProjectHandle, _objectGuid);
				foreach (IVisualElem elem in (IEnumerable)CurrentVisualElemList)
				{
					HandleSetEditStateRecursive(elem as IVisualElem6, editStates);
				}
				// Change tracking is attached only once the writable object is in place.
				AttachToElementChanges();
				AssureLanguageModelGuidsUpToDate();
				return _metaObject;
			}
			catch
			{
				// Every exception is swallowed, so callers only see null.
				return null;
			}
		}

		/// <summary>
		/// Only an IVisualObject5 whose guid info is IVisualizationLanguageModelGuidInfo2 is asked
		/// to fill in missing guids; other objects are left unchanged.
		/// </summary>
		private void AssureLanguageModelGuidsUpToDate()
		{
			Debug.Assert(_metaObject != null, "_metaObject != null");
			Debug.Assert(_metaObject.IsToModify, "_metaObject.IsToModify");
			IVisualObject5 visualObject = _metaObject.Object as IVisualObject5;
			IVisualizationLanguageModelGuidInfo2 guidInfo = (visualObject != null) ? visualObject.LanguageModelGuidInfo as IVisualizationLanguageModelGuidInfo2 : null;
			if (guidInfo != null)
				guidInfo.AssureAllNecessaryGuidsAvailable();
		}

		public void Reload()
		{
			// Guards against reentry and against reloads triggered while saving.
			if (_bDuringSave || _bDuringReload)
				return;
			_bDuringReload = true;
			_lastPropertyViewSelectedIds = null;
			EndPropertyViewEdit(true);
			// A cached meta object must be read-only here, and dropping it makes the next access
			// read fresh data. Without one, it is read now.
			if (_metaObject != null)
			{
				Debug.Assert(!_metaObject.IsToModify);
				_metaObject = null;
			}
			else
			{
				GetObjectToRead();
			}
			try
			{
				// If the element list needs updating, a writable object is required; if that
				// fails, a warning is posted and the update is skipped.
				if (CurrentVisualElemList.IsToUpdate(VisualUpdateFlags.None))
				{
					if (GetObjectToModify() == null)
					{
						string message = Strings.AutomaticUpdateFailedDueToModificationProblem;
						APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Warning, message));
					}
					else
					{
						try
						{
							// Object-level change tracking is swapped for per-element handlers
							// during Update. The finally block detaches them and restores
							// object-level tracking even if Update throws.
							DetachFromElementChanges();
							IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
							flatList.Initialize(CurrentVisualElemList);
							foreach (IVisualElem elem in (IEnumerable<IVisualElem>)flatList)
							{
								AttachToElement(elem);
							}
							CurrentVisualElemList.Update(VisualUpdateFlags.None);
						}
						finally
						{
							IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
							flatList.Initialize(CurrentVisualElemList);
							foreach (IVisualElem elem in (IEnumerable<IVisualElem>)flatList)
							{
								DetachFromElement(elem);
							}
							AttachToElementChanges();
						}
					}
				}
				// Paint caches and display size are invalidated on every reload, whether or not an
				// update ran.
				_offlineRenderer.InvalidatePaintCacheAndStyles();
				_offlineRenderer.InvalidateTargetDisplaySize();
				Invalidate();
				if (_propertyView != null)
					UpdatePropertyView();
			}
			finally
			{
				_bDuringReload = false;
			}
		}

		/// <summary>
		/// Switches the editor to another object. A writable meta object is detached without
		/// saving, and the cache is cleared so the next access reads the new object.
		/// </summary>
		public void SetObject(int nProjectHandle, Guid objectGuid)
		{
			_nProjectHandle = nProjectHandle;
			_objectGuid = objectGuid;
			if (_metaObject != null && APEnvironment.ObjectMgr.IsObjectToModify(_metaObject))
				DetachFromElementChanges();
			_metaObject = null;
			_offlineRenderer.ProjectHandle = nProjectHandle;
			_offlineRenderer.ObjectGuid = objectGuid;
			_offlineRenderer.DetermineParentObject();
		}

		internal void SetObjectDirect(int nProjectHandle, Guid objectGuid, bool bCopy, int nProjectHandleForDiff, Guid objectGuidForDiff)
		{
			_nProjectHandle = nProjectHandle;
			_objectGuid = objectGuid;
			// Reads the object and keeps its visual object as _objectCopy, a clone when bCopy is
			// set. From then on, CurrentVisualObject returns this copy and GetObjectToModify
			// returns null.
			_metaObject = APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, _objectGuid);
			_objectCopy = (IVisualObject)_metaObject.Object;
			if (bCopy)
				_objectCopy = (IVisualObject)((ICloneable)_objectCopy).Clone();
			// The diff project handle and guid are stored alongside the displayed object.
			_nProjectHandleForDiff = nProjectHandleForDiff;
			_objectGuidForDiff = objectGuidForDiff;
			_offlineRenderer.ProjectHandle = nProjectHandle;
			_offlineRenderer.ObjectGuid = objectGuid;
			_offlineRenderer.DetermineParentObject();
		}

		#endregion

		#endregion

		#region IVisualEditor Members

		/// <summary>
		/// Produces a position only when exactly one element and exactly one property node are
		/// selected; every other case returns -1 and length 0.
		/// </summary>
		public void GetSelection(out long nPosition, out int nLength)
		{
            if (_propertyView is IPropertyViewEx3)
            {
                IPropertyViewNode[] nodes = ((IPropertyViewEx3)_propertyView).GetSelectedNodes();
                IVisualElem[] selectedElements = CurrentVisualElemList.SelectedElements;
                if (selectedElements.Length == 1 && nodes.Length == 1)
                {
                    IVisualElem2 element = (IVisualElem2)selectedElements[0];
                    IVisualSourcePosition2 pos = APEnvironment.CreateVisualSourcePosition();
                    Debug.Assert(pos != null, "pos != null");
                    if (selectedElements[0] is IVisualElem6)
                    {
                        // The element number is the element's Id when available, otherwise its
                        // index in the list, cast to short.
                        pos.SetElementNumber((short)((IVisualElem6)selectedElements[0]).Id);
                    }
                    else
                    {
                        pos.SetElementNumber((short)CurrentVisualElemList.FindElement(selectedElements[0]));
                    }
                    // The node's edit offset packs start and length, which are split here; nStart
                    // is later combined into the result.
                    long offs = ((IPropertyViewEx3)_propertyView).GetEditPositionOffset(nodes[0], 1);
                    int nStart;
                    ControlPositionHelper.SplitPosition(offs, out nStart, out nLength);
					// A node with a type node gets its id, plus a sub-value flag for conversion
					// editors on variables or for expression nodes on constants with an optional
					// expression.
					ITypeNode typeNode = element.GetTypeNodeByObject(nodes[0]);
					if (typeNode != null)
                    {
                        if (nodes[0].Item.DataObject is IVariableWithConversion)
                        {
							IVisualSourcePosition6 pos6 = (IVisualSourcePosition6)pos;
                            pos6.SetTypeNodeId(typeNode.IdNumber);
                            if (nodes[0].Item.EditorFactory is IConversionForVariableEditorFactory)
                            {
                                pos6.IsSubValueConversion = true;
                            }
							nPosition = PositionHelper.CombinePosition(pos6.Position, (short) nStart);
                            return;
                        }
                        else if (nodes[0].Item.DataObject is IConstantWithOptionalExpression)
                        {
                            IVisualSourcePosition9 pos9 = (IVisualSourcePosition9)pos;
                            pos9.SetTypeNodeId(typeNode.IdNumber);
                            if (nodes[0].Item.Type == PropertyViewType.Expression)
                            {
                                pos9.IsSubValue = true;
                            }
							nPosition = PositionHelper.CombinePosition(pos9.Position, (short) nStart);
                            return;
                        }
                        else
                        {
                            pos.SetTypeNodeId(typeNode.IdNumber);
							nPosition = PositionHelper.CombinePosition(pos.Position, (short) nStart);
                            return;
                        }
                    }
                    else if (nodes[0].Item.DataObject is IInputActionData)
                    {
                        IInputActionData actionData = (IInputActionData)nodes[0].Item.DataObject;
                        pos.SetCompilePosition(true);
                        pos.SetConfiguredInput(true);
                        pos.ConfiguredInputEventNr = actionData.EventNr;
                        pos.ConfiguredInputActionNr = actionData.ActionNr;

						// Mapping of nPosition to compile error dialog:
						// In order to reuse compile error dialog to show also syntax errors the three parameters ActionData, EventNr and ActionNr are mapped to the Position Parameter as follows:
						// ActionData maps to that 16 bit part of nPosition which is masked by 0xffff0000.
						int nActionData = (int) (nStart & 0xffff0000L) >> 16;
                        pos.ConfiguredInputActionData = nActionData;

						nPosition = PositionHelper.CombinePosition(pos.Position, (short) nStart);
                        return;
                    }
                    else if (element.InstanceName != null)
                    {
                        pos.SetElementName(true);
						nPosition = PositionHelper.CombinePosition(pos.Position, (short) nStart);
                        return;
                    }
                }
            }
            nPosition = -1;
		    nLength = 0;
		}

        public void Select(long nPosition, int nLength)
        {
            // The second try should theoretically not be needed, since reload has been called since (InternSelect internally uses
            // Invalidate(0) to cause such a reload. 
            if (!InternSelect(nPosition, nLength))
            {
                InternSelect(nPosition, nLength);
            }
        }

		#endregion

		#region IView implementations

		/// <summary>
		/// Implements IView.DoSave, but declares to there was a previous 'real' save command on this view,
		/// so no additional messages (as for global dirty flag) must be generated by the object manager.
		/// </summary>
		/// <param name="bCommit"></param>
		internal void DoSave(bool bCommit, object editor)
		{
			// Only a writable meta object is saved. ObjectMgr.SetObject runs in finally, so the
			// object is written back even if saving static members throws. The cache is cleared
			// afterwards, so the next access reads again.
			if (_metaObject != null && APEnvironment.ObjectMgr.IsObjectToModify(_metaObject))
			{
				try {
					DetachFromElementChanges();
					SaveStaticElementMembers();
				} finally {
					APEnvironment.ObjectMgr.SetObject(_metaObject, bCommit, editor);
				}
				_offlineRenderer.InvalidatePaintCacheAndStyles();
				_metaObject = null;
			}
		}

		public void Save(bool bCommit)
		{
			try
			{
				// The flag makes Reload return early if it is triggered by the save.
				_bDuringSave = true;
				DoSave(bCommit, this);
			}
			finally
			{
				_bDuringSave = false;
			}
		}
		#endregion
	}
}
