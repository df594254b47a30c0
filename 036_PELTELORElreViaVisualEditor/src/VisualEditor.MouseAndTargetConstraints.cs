/*
 * Turns Windows Forms mouse and wheel events on the visual editor into editor actions and
 * assembles the target constraints for its visual elements. Mouse button and move events are
 * mapped to MessageType values and passed to HandleMouseQueued. HandleMouse then interprets one
 * such message in canvas coordinates: it forwards it to the online renderer when online, and
 * otherwise drives element creation, point modification, in-place editing, selection, and object
 * or area dragging. These steps share the _createElemByMouse, _veModify, _veEdit and _dragInfo
 * fields across successive messages, so a drag or modification spans a down, move and up sequence.
 * The TargetConstraints getter queries optional provider interfaces and also fills the available,
 * additional, unavailable and inverse element-name tables as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Input;
using System.Xml;
using System.Linq;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.OnlineUI;
using PELTELOR.ElreVia.Core.References;
using PELTELOR.ElreVia.Core.UndoManagement;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.ObjectManager;
using PELTELOR.ElreVia.PropertyView.DefaultProperty;
using PELTELOR.ElreVia.PropertyView.VisualEditor;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualEditor.Settings;
using PELTELOR.ElreVia.VisualEditor.Properties;
using PELTELOR.ElreVia.VisualEditor.VisualElemsViewModel;
using PELTELOR.ElreVia.VisualEditor.Commands;
using PELTELOR.ElreVia.VisualEditor.GroupedInfo;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core.Components;
using ICZoom = PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// VisualEditor
	/// </summary>
	public partial class VisualEditor : UserControl, IVisualEditor3, Core.Views.IEditorView, PropertyView.IPropertyViewModelProvider4, OnlineUI.IHasOnlineMode2, ToolBox.IHasTagToolBoxItems, Core.IGenericInterfaceExtensionProvider, Core.Views.IKeyHandlingView, IVisualElemListProvider, Core.OnlineHelp.IHasAssociatedOnlineHelpTopic2, Core.Views.INotifyOnVisibilityChanged
	{
                #region Mouse handling

		/// <summary>
		/// A left press is queued only when the pointer is not on the zoom button, and the base
		/// handler runs afterwards. A right press runs the base handler first, then queues RDOWN,
		/// then opens the context menu at the click point. A ShowInMessageBoxException is shown in
		/// a message box; any other exception is logged as an error message with its full text, so
		/// it does not escape the event.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs mea)
		{
			try
			{
				switch (mea.Button)
				{
					case MouseButtons.Left:
						if (!MouseInZoomButton)
						{
							this.HandleMouseQueued(MessageType.LDOWN, mea.X, mea.Y);
						}
						base.OnMouseDown(mea);
						break;
					case MouseButtons.Right:
						base.OnMouseDown(mea);
						this.HandleMouseQueued(MessageType.RDOWN, mea.X, mea.Y);
						APEnvironment.Engine.Frame.DisplayContextMenu(Guid.Empty, null, null, this, new Point(mea.X, mea.Y));
						break;
					default:
						base.OnMouseDown(mea);
						break;
				}
			}
			catch (ShowInMessageBoxException ex)
			{
				// Exceptions which have to be shown explicitly in local message box.
				APEnvironment.MessageService.Error(ex.Message, "MouseDownExceptionToExplicitlyShow");
			}
			catch (Exception ex)
			{
				APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error
					, "Exception during MouseDown: " + ex.ToString()));
			}
		}

		/// <summary>
		/// Each move is queued before the base handler runs. The last known position is stored only
		/// after both calls succeed, so after an exception it keeps the previous coordinates.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs mea)
		{
			try
			{
				this.HandleMouseQueued(MessageType.MOVE, mea.X, mea.Y); //on mouse move
				base.OnMouseMove(mea);
				_iLastMouseX = mea.X;
				_iLastMouseY = mea.Y;
			}
			catch (Exception ex)
			{
				APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error
					, "Exception during MouseMove: " + ex.ToString()));
			}
		}
		/// <summary>
		/// Left releases over the zoom button are not queued, which matches the filter in
		/// OnMouseDown. Buttons other than left and right only reach the base handler.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs mea)
		{
			try
			{
				switch (mea.Button)
				{
					case (MouseButtons.Left):
						if (!MouseInZoomButton)
						{
							this.HandleMouseQueued(MessageType.LUP, mea.X, mea.Y);
						}
						break;
					case (MouseButtons.Right):

						this.HandleMouseQueued(MessageType.RUP, mea.X, mea.Y);
						break;
				}
				base.OnMouseUp(mea);
			}
			catch (Exception ex)
			{
				APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error
					, "Exception during MouseUp: " + ex.ToString()));
			}
		}

		/// <summary>
		/// Handles "OnMouseWheel" events.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Ctrl plus wheel zooms. Without Ctrl the wheel goes to the base handler, which
			// scrolls the control.
			if ((Control.ModifierKeys & Keys.Control) != 0)
			{
				ICZoom.ZoomDirection zoomDirection = this.GetZoomDirection(e);
				this.ZoomByMouseWheel(zoomDirection);
			}
			else
			{
				base.OnMouseWheel(e);
			}
		}

		/// <summary>
		/// Changes the zoom in steps of 0.1 and then clamps it to the range 0.1 to 4. The step test
		/// uses the factor rounded to one decimal. For example, 1.0 decreased gives 0.9, while at
		/// 4.0 the increase is skipped because 4 is not below 4. ZoomToOriginalSize matches neither
		/// branch, so only the clamps apply.
		/// </summary>
		private void ZoomByMouseWheel(ICZoom.ZoomDirection zoomDirection)
		{
			double oldFactor = Math.Round(this.ZoomFactor, 1);
			if (zoomDirection == ICZoom.ZoomDirection.Descrease)
			{
				if (oldFactor > 0.1f)
				{
					this.ZoomFactor -= 0.1f;
				}
			}
			else if (zoomDirection == ICZoom.ZoomDirection.Increase)
			{
				if (oldFactor < 4)
				{
					this.ZoomFactor += 0.1f;
				}
			}
			if (this.ZoomFactor > 4)
			{
				this.ZoomFactor = 4;
			}
			if (this.ZoomFactor < 0.1f)
			{
				this.ZoomFactor = 0.1f;
			}
		}

		/// <summary>
		/// Only the sign of the wheel delta counts, not its size. A zero delta yields
		/// ZoomToOriginalSize.
		/// </summary>
		private ICZoom.ZoomDirection GetZoomDirection(MouseEventArgs e)
		{
			if (Math.Sign(e.Delta) < 0)
			{
				return ICZoom.ZoomDirection.Descrease;
			}
			else if (Math.Sign(e.Delta) > 0)
			{
				return ICZoom.ZoomDirection.Increase;
			}
			return ICZoom.ZoomDirection.ZoomToOriginalSize;
		}


		/// <summary>
		/// Walks up the parent chain, starting from this editor's own object, until it reaches a
		/// stub whose type implements IDeviceObject or a stub with no parent (Guid.Empty). It
		/// returns that device stub, or null when the top of the chain is reached without finding
		/// one.
		/// </summary>
		internal IMetaObjectStub GetOwningDevice()
		{
			Debug.Assert(_metaObject != null);
			IMetaObjectStub cDevStub = APEnvironment.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, _metaObject.ObjectGuid);

			while (!typeof(IDeviceObject).IsAssignableFrom(cDevStub.ObjectType) &&
				cDevStub.ParentObjectGuid != Guid.Empty)
			{
				cDevStub = APEnvironment.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, cDevStub.ParentObjectGuid);
			}

			if (typeof(IDeviceObject).IsAssignableFrom(cDevStub.ObjectType))
			{
				return cDevStub;
			}
			return null;
		}

		private void InjectLineElementSupport(ref String elementsString)
		{
			Version currentVisuElemsVersion = Utilities.GetCurrentVisuElemsVersion();
			if (currentVisuElemsVersion != null && currentVisuElemsVersion >= new Version(3, 5, 8, 0))
			{
				ITargetVisuLight c_TargetVisualization = APEnvironment.CreateTargetVisuLight();
				// The light-visualization check runs only when the object exists. Otherwise the
				// code falls through and the list is still extended.
				if (APEnvironment.ObjectMgr.ExistsObject(_nProjectHandle, _objectGuid))
				{
					c_TargetVisualization.Initialize(_nProjectHandle, _objectGuid);
					if (c_TargetVisualization.IsTargetVisuLight())
					{
						return;
					}
				}

				// Add line element support.
				if (String.IsNullOrEmpty(elementsString))
				{
					return;
				}

				if (!elementsString.EndsWith("|"))
				{
					elementsString += "|";
				}
				elementsString += "Line";
			
			}
		}

		/// <summary>
		/// Get a set of all target constraints which are to be applied on the visual elements
		/// </summary>
		private IVisualElemTargetConstraint[] TargetConstraints
		{
			// Builds a fresh array on every read and returns null when there is no provider. Each
			// optional capability is found by testing the provider for a versioned interface.
			// Fonts and colors are added only when their arrays are non-empty, and gradient fill
			// only when it is true. The Provider5, 7, 8 and 9 flags are added whenever the
			// interface is implemented, even when the value is false.
			get
			{
				if (_targetConstraintsProvider != null)
				{
					var constraints = new List<IVisualElemTargetConstraint>();

					// support for rotatable interior elements?
					String elements = _targetConstraintsProvider.InteriorRotationElements;
					// The provider's rotation list is extended with "Line" first, so the
					// RotateInteriorBy constraint can exist even when the provider supplied no
					// rotation list of its own.
					InjectLineElementSupport(ref elements);
					if (!String.IsNullOrEmpty(elements))
					{
						constraints.Add(new VisualElemTargetConstraint(
							"RotateInteriorBy"
							, null
							, elements
							, VisualElemTargetContraintFlags.SaveValue
							, true));
					}


					// handle further optional constraints
					if (_targetConstraintsProvider is IAvailableTargetConstraintsProvider2)
					{
						IAvailableTargetConstraintsProvider2 provider2 =
							(IAvailableTargetConstraintsProvider2)_targetConstraintsProvider;

						// available fonts
						IVisualTargetFonts targetFonts = provider2.TargetFonts;
						if (targetFonts != null && targetFonts.TargetFonts != null && targetFonts.TargetFonts.Length > 0)
						{
							constraints.Add(new VisualElemTargetConstraint(
								"TargetFonts"
								, targetFonts
								, String.Empty
								, VisualElemTargetContraintFlags.None
								, true));
						}

						// available colors
						IVisualTargetColors targetColors = provider2.TargetColors;
						// Note that the test checks the TargetColors array, but the constraint
						// carries the Colors value.
						if (targetColors != null && targetColors.TargetColors != null && targetColors.TargetColors.Length > 0)
						{
							constraints.Add(new VisualElemTargetConstraint(
								"TargetColors"
								, targetColors.Colors
								, String.Empty
								, VisualElemTargetContraintFlags.None
								, true));
						}

						// available target visual elements
						String availableTargetVisualElements = provider2.AvailableTargetVisualElements;
						if (!String.IsNullOrEmpty(availableTargetVisualElements))
						{
							// take all the available elements
							foreach (string s in availableTargetVisualElements.Split('|'))
							{
								_htAvailableTargetVisualElements.Add(s, null);
							}
						}

						// additional available target visual elements
						IAvailableTargetConstraintsProvider7 provider7 = provider2 as IAvailableTargetConstraintsProvider7;
						if (provider7 != null)
						{
							String additionalAvailableTargetVisualElements = provider7.AdditionalAvailableTargetVisualElements;
							if (!String.IsNullOrEmpty(additionalAvailableTargetVisualElements))
							{
								// take all the available elements
								foreach (string s in additionalAvailableTargetVisualElements.Split('|'))
								{
									_htAdditionalAvailableTargetVisualElements.Add(s, null);
								}
							}
						}

						// not available target visual elements
						String notAvailableTargetVisualElements = provider2.NotAvailableTargetVisualElements;

						if (!String.IsNullOrEmpty(notAvailableTargetVisualElements))
						{
							// take all the available elements
							foreach (string s in notAvailableTargetVisualElements.Split('|'))
							{
								_htNotAvailableTargetVisualElements.Add(s, null);
							}
						}

						// inverse available target visual elements
						String invAvaEles = string.Empty;
						// The inverse list comes only from providers that implement
						// IAvailableTargetConstraintsProvider3; for others it stays empty.
						if (provider2 is IAvailableTargetConstraintsProvider3)
						{
							invAvaEles = ((IAvailableTargetConstraintsProvider3)provider2).InverseAvailableTargetVisualElements;
						}

						if (!String.IsNullOrEmpty(invAvaEles))
						{
							// take all the available elements
							foreach (string s in invAvaEles.Split('|'))
							{
								_htInverseAvailableTargetVisualElements.Add(s, null);
							}
						}

						// instruct visual elements to support gradient fill
						bool bSupportGradientFill = false;
						if (provider2 is IAvailableTargetConstraintsProvider4)
						{
							bSupportGradientFill = ((IAvailableTargetConstraintsProvider4)provider2).SupportGradientFill;
						}

						if (bSupportGradientFill)
						{
							constraints.Add(new VisualElemTargetConstraint(
								"SupportGradientFill"
								, null
								, String.Empty
								, VisualElemTargetContraintFlags.None
								, true));
						}

						// support button image positioning
						bool bSupportButtonImagePosition = false;
						if (provider2 is IAvailableTargetConstraintsProvider5)
						{
							bSupportButtonImagePosition = ((IAvailableTargetConstraintsProvider5)provider2).SupportButtonImagePosition;
							constraints.Add(new VisualElemTargetConstraint(
								"SupportButtonImagePosition"
								, bSupportButtonImagePosition
								, String.Empty
								, VisualElemTargetContraintFlags.None
								, true));
						}

						// support semi-transparent drawing
						bool bSemiTransp = false;
						if (provider2 is IAvailableTargetConstraintsProvider7)
						{
							bSemiTransp = ((IAvailableTargetConstraintsProvider7)provider2).SupportSemiTransparentDrawing;
							constraints.Add(new VisualElemTargetConstraint(
								"SupportSemiTransparentDrawing"
								, bSemiTransp
								, String.Empty
								, VisualElemTargetContraintFlags.None
								, true));
						}

						// support real paint commands
						bool bRealPC = false;
						if (provider2 is IAvailableTargetConstraintsProvider8)
						{
							bRealPC = ((IAvailableTargetConstraintsProvider8)provider2).SupportRealPaintCommands;
							constraints.Add(new VisualElemTargetConstraint(
								"SupportRealPaintCommands"
								, bRealPC
								, String.Empty
								, VisualElemTargetContraintFlags.None
								, true));
						}

						// support antialiasing per single element (true) or for whole target visu (false)
						IAvailableTargetConstraintsProvider9 targetConstraintsProvider9 = provider2 as IAvailableTargetConstraintsProvider9;
						if (targetConstraintsProvider9 != null)
						{
							bool bAntialiasinPerEle = targetConstraintsProvider9.TargetvisualizationAntialiasingPerSingleElement;
							constraints.Add(new VisualElemTargetConstraint(
								"TargetvisualizationAntialiasingPerSingleElement"
								, bAntialiasinPerEle
								, String.Empty
								, VisualElemTargetContraintFlags.None
								, true));
						}
					}
					return constraints.ToArray();
				}
				return null;
			}
		}

		/// <summary>
		/// Reads the live keyboard state when it is called, not the state recorded in the mouse
		/// event.
		/// </summary>
		private static bool ShiftPressed
		{
			get
			{
				return (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
			}
		}

		#endregion Mouse handling

		#region Private and Protected members

		/// <summary>
		/// Processes one mouse message. Point creation, modification and dragging are tracked
		/// across calls through the creation, modify and drag fields, so each LDOWN, MOVE, LUP
		/// sequence builds on the state left by the earlier messages.
		/// </summary>
		private void HandleMouse(MessageType mtType, Point mousePos)
		{
			bool shiftPressed = false;
			bool ctrlPressed = false;
			// While _objectCopy is set, every mouse message is ignored.
			if (_objectCopy != null)
			{
				return;
			}
			// All hit tests, drags and status output below work in canvas coordinates, not control
			// pixels.
			Point ptCanvas = PointToCanvas(mousePos);
			if (mtType == MessageType.MOVE)
			{
				_stMousePosition = String.Format("X : {0}, Y : {1}", ptCanvas.X, ptCanvas.Y);
			}
			// The ungrouping info is cleared for every message, so only the message being handled
			// can set it again.
			this._offlineRenderer.UngroupingInfo.Reset();
			if (VisualEditor.ShiftPressed)
			{
				shiftPressed = true;
			}
			if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				ctrlPressed = true;
			}
			// In online mode the message goes straight to the online renderer. For any message
			// except a move, the monitoring tick is boosted so that the effect shows up on the
			// next monitoring cycle.
			if (_onlineRenderer != null && _onlineRenderer.Online)
			{
				_onlineRenderer.HandleMouse(mtType, ptCanvas.X, ptCanvas.Y);
				if (mtType != MessageType.MOVE)
				{
					// make sure monitoring is done on next scheduling
					VisualEditor.s_scheduler.Boost(this.OnMonitoringTick);
				}
			}
			else
			{
				int iUid = -1;
				Rectangle rect = Rectangle.Empty;

				if (mtType == MessageType.RDOWN && this._createElemByMouse != null)
				{
					_createElemByMouse.HandleMouseOnCreate(this, mtType, ptCanvas.X, ptCanvas.Y);
				}
				// A left press with a toolbox item selected, and no creation already running,
				// creates the element at once and adds it to the list. The same press is then
				// handed to the new CreateElementByMouse helper below, which receives every later
				// message until it is cleared.
				if (mtType == MessageType.LDOWN && this._createElemByMouse == null)
				{
					var vetCreate = SelectedToolBoxItem;
					if (vetCreate != null && !this._bInAddVisualElement)
					{
						var createDef = vetCreate;
						int nUniqueId = this.UniqueId;
						IVisualElem veCreate = VisualObjectManager.Singleton.CreateElementFromToolbox(createDef, this.CurrentVisualObject.UniqueIdentifier, nUniqueId, ProjectHandle, ObjectGuid, false, _hotkeysProvider, CurrentHotkeysConfiguration);
						this.AddVisualElement(null, veCreate, false);
						_createElemByMouse = new CreateElementByMouse(veCreate, createDef);
					}
				}
				if (_createElemByMouse != null)
				{
					_createElemByMouse.HandleMouseOnCreate(this, mtType, ptCanvas.X, ptCanvas.Y);
					return;
				}
				else if (_veModify != null)
				{
					// If no modifiable object is available, the modification is abandoned and the
					// cursor is reset.
					if (GetObjectToModify() == null)
					{
						_veModify = null;
						SetCurrentCursor(-1, -1, shiftPressed, ctrlPressed);
						return;
					}
					if (mtType == MessageType.LDOWN)
					{
						// The position at the start of the modification is saved on the press, so
						// a single position undo action can be built on release.
						_lastPositionInfo = (_veModify as IVisualElemUndoRedo)?.CreatePositionInfoObject();
					}
					// _veModify is looked up again by its identification. If no element has that
					// identification now, processing stops and _veModify stays null.
					_veModify = FindElementByIdentification(_veModify.Identification);
					if (_veModify == null)
					{
						return;
					}
					Point start = Point.Empty;
					// On release, the old element point becomes the start of the undo action, and
					// GetModifyPoint refreshes _nModifyPoint and _pElemPoint by reference. For any
					// other message, start stays Point.Empty.
					if (mtType == MessageType.LUP)
					{
						start = new Point(_pElemPoint.X, _pElemPoint.Y);
						_veModify.GetModifyPoint(ref _nModifyPoint, ref _pElemPoint);
					}
					bool requiredFurtherAction = false;
					if (_veModify is IVisualElem8)
					{
						// Elements implementing IVisualElem8 may return undo actions themselves.
						// If they report that further action is required, the older HandleMouse
						// call below is skipped for this message.
						IUndoableAction[] actions = ((IVisualElem8)_veModify).HandleMouse(this, mtType, ptCanvas.X, ptCanvas.Y, out requiredFurtherAction);
						if (true == requiredFurtherAction)
						{
							SetCurrentCursor(ptCanvas.X, ptCanvas.Y, shiftPressed, ctrlPressed);
							UpdatePropertyView();
						}
						if (actions != null)
						{
							PerformUndoActions(actions, false);
						}
					}
					// A true result from the element's HandleMouse ends the modification. It
					// records one undo action and clears _veModify.
					if (false == requiredFurtherAction && _veModify.HandleMouse(this, mtType, ptCanvas.X, ptCanvas.Y))
					{
						IUndoableAction[] actions = new IUndoableAction[1];

						var curPositionInfo = (_veModify as IVisualElemUndoRedo)?.CreatePositionInfoObject();
						// A position-info undo is preferred when both snapshots exist. Otherwise a
						// point-modify action is recorded.
						if (curPositionInfo != null && _lastPositionInfo != null)
						{
							actions[0] = new ModifyVisualElemPositionAction(this, FindElementId(_veModify), _lastPositionInfo, curPositionInfo);
						}
						else
						{
							// Ctrl alone gives RotateByMouseAlways, Ctrl plus Shift gives
							// RotateByMouseOnlyObject, and without Ctrl the value stays 0.
							ModifyPointAction rotWhat = 0;
							if (ctrlPressed)
							{
								rotWhat = ModifyPointAction.RotateByMouseAlways;
								if (shiftPressed)
								{
									rotWhat = ModifyPointAction.RotateByMouseOnlyObject;
								}
							}
							actions[0] = new ModifyPointVisualElemAction(this, FindElementId(_veModify), start, _pElemPoint, _nModifyPoint, start, rotWhat);
						}
						PerformUndoActions(actions, false);
						_veModify = null;
					}
					UpdatePropertyView();
					return;
				}
				else if (mtType == MessageType.MOVE && _dragInfo.ObjectDrag == DragType.IDLE)
				{
					if (_dragInfo.AreaDrag == DragType.IDLE)
					{
						SetCurrentCursor(ptCanvas.X, ptCanvas.Y, shiftPressed, ctrlPressed);
					}

					// a new position message always results in a new position and height display for mouse actions
					UpdateStatusByPos(ptCanvas.X, ptCanvas.Y, -1);
				}
				// start possible action
				if (mtType == MessageType.LDOWN)
				{
					// If the open in-place edit cannot be closed, the press is dropped.
					if (!CloseEdit())
					{
						return;
					}
					// Lists implementing IVisualElemList5 are searched by id, and the matching
					// element is fetched with FindElementById. Other lists use their own lookup
					// methods.
					var elementList5 = CurrentVisualElemList as IVisualElemList5;
					if (elementList5 != null)
					{
						iUid = elementList5.FindToModifyId(ptCanvas.X, ptCanvas.Y);
					}
					else
					{
						iUid = CurrentVisualElemList.FindToModify(ptCanvas.X, ptCanvas.Y);
					}
					// A hit on a modify point takes precedence over editing and selection.
					if (iUid >= 0)
					{
						if (GetObjectToModify() == null)
						{
							_veModify = null;
							SetCurrentCursor(-1, -1, shiftPressed, ctrlPressed);
							return;
						}
						if (elementList5 != null)
						{
							_veModify = FindElementById(iUid);
						}
						else
						{
							_veModify = CurrentVisualElemList.GetVisualElemToModify(iUid);
						}
							 
						_dragInfo.ObjectDrag = DragType.IDLE;
						_veModify.GetModifyPoint(ref _nModifyPoint, ref _pElemPoint);
						// After _veModify and its modify point are set, the same press is
						// processed again. It is converted back to control coordinates because
						// HandleMouse converts to canvas on entry. This time it takes the
						// _veModify branch, which records the start position.
						HandleMouse(mtType, PointToControl(ptCanvas));
					}
					else
					{
						if (elementList5 != null)
						{
							iUid = elementList5.FindToEditId(ptCanvas.X, ptCanvas.Y, out rect);
						}
						else
						{
							iUid = CurrentVisualElemList.FindToEdit(ptCanvas.X, ptCanvas.Y, out rect);
						}
						// An editable hit with no Shift or Ctrl clears the selection, selects that
						// element and opens the in-place editor. An element whose type is not
						// installed is reported as missing and is not edited.
						if (iUid >= 0 && !shiftPressed && !ctrlPressed)
						{
							if (elementList5 != null)
							{
								_veEdit = FindElementById(iUid);
							}
							else
							{
								_veEdit = CurrentVisualElemList.GetVisualElemToModify(iUid);
							}
							CurrentVisualElemList.SelectAll(false);
							if (Utilities.IsElementInstalled(_veEdit.TypeName))
							{
								_veEdit.Selected = true;
								if (_veEdit is IVisualElem15)
								{
									((IVisualElem15)_veEdit).FirstSelected = true;
								}
							}
							else
							{
								_missingElementsReporting.ReportMissing(_veEdit.ElementName, _metaObject.ProjectHandle, _metaObject.ObjectGuid, Severity.Warning);
								_veEdit = null;
							}
							CurrentVisualElemList.Select(this, ptCanvas.X, ptCanvas.Y, shiftPressed, ctrlPressed);
							this.OpenEdit();
							this.UpdatePropertyView();
							this.Invalidate();
						}
						else
						{
							// select element and start dragging
							bool bSelected = CurrentVisualElemList.Select(this, ptCanvas.X, ptCanvas.Y, shiftPressed, ctrlPressed);
							this.RaiseVisualElemListUpdate();
							if (bSelected)
							{
								var propView5 = AssurePropertyViewShown() as PropertyView.IPropertyViewEx3;
								if (propView5 != null)
								{
									propView5.CheckEditorViewInFront();
								}
								IVisualElem[] elementsColl = CurrentVisualElemList.SelectedElements;
								foreach (IVisualElem ele in elementsColl)
								{
									if (!Utilities.IsElementInstalled(ele.TypeName))
									{
										_missingElementsReporting.ReportMissing(ele.ElementName, _metaObject.ProjectHandle, _metaObject.ObjectGuid, Severity.Warning);
									}
								}
								// if GroupBox is selected, allow drag only by its title
								if (elementsColl.Length == 1 && elementsColl[0].ElementName.Equals("GroupBox"))
								{
									Rectangle rcDrag = Rectangle.Empty;
									if (elementsColl[0] is IVisualElem15)
									{
										((IVisualElem15)elementsColl[0]).GetRect(ref rcDrag, true, true, true);
										rcDrag.Width = DRAGGING_SYMBOL_WIDTH_AND_HIGHT;
										rcDrag.Height = DRAGGING_SYMBOL_WIDTH_AND_HIGHT;
										rcDrag.X += DRAGGING_SYMBOL_OFFSET_X;
										rcDrag.Y += -8;
										if (!rcDrag.Contains(ptCanvas))
										{
											bSelected = false;
										}
									}						   
								}
							}
							if (bSelected)
							{
								_dragInfo.StartDrag(ptCanvas.X, ptCanvas.Y);
								UpdateStatusByPos(ptCanvas.X, ptCanvas.Y, -1);
							}
							else
							{
								_dragInfo.StartAreaDrag(ptCanvas.X, ptCanvas.Y);
							}
							this.UpdatePropertyView();
						}
					}
				}
				else if (mtType == MessageType.MOVE)
				{
					if (_dragInfo.DuringDragOperation)
					{
						// The offset is measured from the drag anchor and passed through
						// GetGridOffset, which may adjust both values by reference.
						int iXDiff = ptCanvas.X - _dragInfo.XDrag;
						int iYDiff = ptCanvas.Y - _dragInfo.YDrag;
						if (iXDiff != 0 || iYDiff != 0)
						{
							this.GetGridOffset(ref iXDiff, ref iYDiff);
						}
						if (_dragInfo.ObjectDrag == DragType.START)
						{
							// The drag changes from START to MOVE only after the pointer has moved
							// more than DRAG_OFFSET on either axis, so small jitter after a click
							// does not move anything.
							if (Math.Abs(iXDiff) > DRAG_OFFSET || Math.Abs(iYDiff) > DRAG_OFFSET)
							{
								_dragInfo.ObjectDrag = DragType.MOVE;
								if (GetObjectToModify() == null)
								{
									SetCurrentCursor(-1, -1, shiftPressed, ctrlPressed);
									_dragInfo.ResetDrag();
									return;
								}
								this.OffsetSelectionInElementList(iXDiff, iYDiff, shiftPressed, mtType);
								_dragInfo.IncrementObjectDrag(iXDiff, iYDiff);
								iUid = -1;
								var elementList5 = CurrentVisualElemList as IVisualElemList5;
								if (elementList5 != null)
								{
									iUid = elementList5.FindElementId(ptCanvas.X, ptCanvas.Y);
								}
								else
								{
									iUid = CurrentVisualElemList.FindElement(ptCanvas.X, ptCanvas.Y);
								}
								// The status shows the rectangle of the element under the pointer.
								// When there is none, it shows the pointer position.
								if (iUid < 0)
								{
									rect.X = ptCanvas.X;
									rect.Y = ptCanvas.Y;
								}
								else
								{
									if (elementList5 != null)
									{
										FindElementById(iUid).GetRect(ref rect, false, false);
									}
									else
									{
										CurrentVisualElemList.GetVisualElem(iUid).GetRect(ref rect, false, false);
									}
								}
								UpdateStatusByPos(rect.X, rect.Y, iUid);
							}
						}
						else if (_dragInfo.ObjectDrag == DragType.MOVE)
						{
							if (iXDiff != 0 || iYDiff != 0)
							{
								// Moving objects is refused while there is no meta object or it is
								// not open for modification.
								if (_metaObject == null || _metaObject.IsToModify == false)
								{
									return;
								}
								this.OffsetSelectionInElementList(iXDiff, iYDiff, shiftPressed, mtType);
								_dragInfo.IncrementObjectDrag(iXDiff, iYDiff);
								int elemId = CurrentVisualElemList.FindElement(ptCanvas.X, ptCanvas.Y);
								if (elemId < 0)
								{
									rect.X = ptCanvas.X;
									rect.Y = ptCanvas.Y;
								}
								else
								{
									CurrentVisualElemList.GetVisualElem(elemId).GetRect(ref rect, false, false);
								}
								UpdateStatusByPos(rect.Left, rect.Top, elemId);
							}
							// The cursor and ungroup info are refreshed on every move during an
							// object drag, even when the offset is zero.
							SetCursorAndUngroupInfo(ptCanvas.X, ptCanvas.Y, shiftPressed, ctrlPressed);
						}

						// An area drag is promoted from START to MOVE on the first move after the
						// press, and later moves update its rectangle.
						if (_dragInfo.AreaDrag == DragType.START)
						{
							_dragInfo.StartMoveAreaDrag(ptCanvas.X, ptCanvas.Y);
						}
						else if (_dragInfo.AreaDrag == DragType.MOVE)
						{
							_dragInfo.MoveAreaDrag(ptCanvas.X, ptCanvas.Y);
						}
					}

					// While any drag is running, a pointer outside the control scrolls the view.
					// The return skips nothing further in this method.
					if (_dragInfo.DuringDragOperation)
					{
						// do a autoscroll, if mouse pointer has been moved out of control
						this.MaybePerformAutoScroll(this.PointToControl(ptCanvas));
						return;
					}
				}
				else if (mtType == MessageType.LUP)
				{
					bool bDoInvalidate = false;
					// On release after an object drag, the final grid-adjusted offset is applied
					// and ptCanvas is reset to anchor plus offset. One MoveVisualElemAction is
					// then built per selected element, from the drag start to that point, and all
					// are submitted as undo actions.
					if (_dragInfo.ObjectDrag == DragType.MOVE)
					{
						_dragInfo.ObjectDrag = DragType.IDLE;
						int iXDiff = ptCanvas.X - _dragInfo.XDrag;
						int iYDiff = ptCanvas.Y - _dragInfo.YDrag;
						this.GetGridOffset(ref iXDiff, ref iYDiff);
						this.OffsetSelectionInElementList(iXDiff, iYDiff, shiftPressed, mtType);
						ptCanvas.X = _dragInfo.XDrag + iXDiff;
						ptCanvas.Y = _dragInfo.YDrag + iYDiff;

						IVisualElem[] SelectedElems = CurrentVisualElemList.SelectedElements;
						IUndoableAction[] actions = new IUndoableAction[SelectedElems.Length];
						int k = 0;
						MoveVisualElemAction act = null;
						foreach (IVisualElem ele in SelectedElems)
						{					
							act = new MoveVisualElemAction(this, FindElementId(ele), new Point(_dragInfo.XStart, _dragInfo.YStart),
								ptCanvas); 
							actions[k++] = act;
						}
						PerformUndoActions(actions, false);
						bDoInvalidate = true;

						// Grouping is evaluated only after a real object drag, with the Shift
						// state at release.
						GroupOrUngroupIfNecessary(shiftPressed);
					}

					// Releasing an area drag selects the elements inside the final rectangle,
					// adding to the current selection when Shift is held, and then checks that
					// their types are installed.
					if (_dragInfo.AreaDrag == DragType.MOVE)
					{
						_dragInfo.FinishAreaDrag(ptCanvas.X, ptCanvas.Y);
						Rectangle rcSelect = _dragInfo.SelectionRect;
						CurrentVisualElemList.SelectRect(ref rcSelect, shiftPressed);
						this.CheckSelectionForInstalledElements();
						bDoInvalidate = true;
					}
					// Drag state is reset on every release, whether or not a drag took place.
					_dragInfo.ResetDrag();
					if (bDoInvalidate)
					{
						this.UpdatePropertyView();
						Invalidate();
						Update();
					}
				}
			}
		}

		/// <summary>
		/// Automatically scroll if mouse position is out of visible area.
		/// </summary>
		/// <param name="mousePosition">mouse position relative to current upper left corner of drawing area</param>
		private void MaybePerformAutoScroll(Point mousePosition)
		{
			// Scrolls by the distance the pointer lies outside the control. For example, with a
			// width of 500 and X = 530, delta.X is 30; if the current AutoScrollPosition.X is
			// -100, the new horizontal position is 130. Calls that come sooner than the interval
			// after the last scroll do nothing.
			const int MAX_AUTOSCROLL_INTERVAL = 50;  // only scroll all 50ms
			if (Utilities.TickCount - this._lastAutoScrollTime < MAX_AUTOSCROLL_INTERVAL)
			{
				return;
			}

			Point delta = Point.Empty;
			if (mousePosition.X < 0)
			{
				delta.X = mousePosition.X;
			}
			else if (mousePosition.X > this.Width)
			{
				delta.X = mousePosition.X - this.Width;
			}
			if (mousePosition.Y < 0)
			{
				delta.Y = mousePosition.Y;
			}
			else if (mousePosition.Y > this.Height)
			{
				delta.Y = mousePosition.Y - this.Height;
			}

			if(delta.X != 0 || delta.Y != 0) // Attention!!!  AutoScrollPostion values are negative when scrolled right and down
			{
				// The getter returns negative offsets, while the setter expects positive ones, so
				// the current values are negated before the delta is added.
				int scrolledToRightX = -this.AutoScrollPosition.X;
				int scrolledDownY = -this.AutoScrollPosition.Y;
				int Newx = scrolledToRightX + delta.X;
				int Newy = scrolledDownY + delta.Y;
				this.AutoScrollPosition = new Point(Newx, Newy);

				// The timestamp is updated only when a scroll actually happens, so a pointer
				// inside the control does not restart the throttle.
				_lastAutoScrollTime = Utilities.TickCount;
			}
		}

		/// <summary>
		/// Each selected element is checked recursively, so elements nested inside a selected
		/// element are checked as well.
		/// </summary>
		private void CheckSelectionForInstalledElements()
		{
			foreach (IVisualElem ele in this.CurrentVisualElemList.SelectedElements)
			{
				RecursiveCheckSelectionForInstalledElements(ele);
			}
		}

		#endregion Private and Protected members
	}
}
