/*
 * Handles grouping, element-list and host-interface work for the visual editor. When a drag or
 * move ends, GroupOrUngroupIfNecessary checks the selection. The selected elements must share one
 * nested parent. Their combined bounds are then tested against group rectangles, and the selection
 * is moved out of its group or into another one as undoable actions. Other members build a tree of
 * list nodes from the element list and map selected nodes back to elements. The rest answer host
 * calls: XML-encoded functions, event forwarding, key routing and the lookup of the selected
 * alarm, trace and trend elements.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Xml.XPath;
using Microsoft.CSharp;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.ToolBox;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualEditor.Properties;
using PELTELOR.ElreVia.VisualPaintCommands;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.OnlineExpressionInterpreter;
using PELTELOR.ElreVia.UnitConversionObject;
using PELTELOR.ElreVia.UtilitiesContrib;
using PELTELOR.ElreVia.ControlsContrib;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.TaskConfigUtilities;
using PELTELOR.ElreVia.TraceConfigInterface;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.PInvoke;

namespace PELTELOR.ElreVia.VisualEditor
{
	public partial class VisualEditor : UserControl, IVisualEditor3
	{
		/// <summary>
		/// Walks a group and its nested groups depth-first, testing whether the group's full
		/// rectangle contains surrRect. Every match overwrites ident and alreadyContained, so the
		/// last matching group visited wins; nested groups are visited after their parent, so a
		/// deeper match replaces an outer one. bIsInGroup is only ever set to true here, never
		/// reset. A group is never matched against the element being inserted itself.
		/// </summary>
		private void IsInGroupLocationRecursive(Rectangle surrRect, PELTELOR.ElreVia.VisualElem.IVisualElem elemGroup, IVisualElem elemToInsert, ref bool bIsInGroup, ref Guid ident, ref bool alreadyContained)
		{
			Rectangle rect = Rectangle.Empty;
			IVisualElem13 ve13Group = elemGroup as IVisualElem13;
			// Elements without IVisualElem13 have no rectangle or nested list to test, so the
			// whole branch is skipped.
			if (ve13Group == null)
			{
				return;
			}

			ScaledElementPropertiesCache.DetermineFrameType(elemGroup.DescriptionTree);

			ve13Group.GetRect(ref rect, true, true, true);

			if (rect.Contains(surrRect) && elemToInsert != elemGroup)
			{
				bIsInGroup = true;
				ident = elemGroup.Identification;

				IVisualElem13 ve13 = elemToInsert as IVisualElem13;
				// Set when the element already sits directly in this group, so the caller does not
				// group it a second time.
				alreadyContained = ve13 != null && ve13.NestedElementParent == elemGroup;
			}

			// recursion
			foreach (IVisualElem e in ve13Group.NestedElements)
			{
				// Only nested groups can hold further groups, so plain elements are not descended
				// into.
				if (Utilities.IsGroupElement(e) && e is IVisualElem13)
				{
					IsInGroupLocationRecursive(surrRect, e, elemToInsert, ref bIsInGroup, ref ident, ref alreadyContained);
				}
			}
		}

		internal bool HasSameNestedElementParent()
		{
			bool bHasParent;
			return this.HasSameNestedElementParent(CurrentVisualElemList.SelectedElements, out bHasParent);
		}

		internal bool HasSameNestedElementParent(out bool bHasParent)
		{
			return this.HasSameNestedElementParent(CurrentVisualElemList.SelectedElements, out bHasParent);
		}

		/// <summary>
		/// Returns true when all elements share one nested parent, or when none of them has a
		/// parent; bHasParent tells the two cases apart. An empty array, or any element lacking
		/// IVisualElem13, gives false. Example: [a(parent P), b(parent P)] gives true with
		/// bHasParent true; [a(no parent), b(parent P)] fails at the third branch because index 1
		/// has a parent while nestedParent is still null.
		/// </summary>
		internal bool HasSameNestedElementParent(PELTELOR.ElreVia.VisualElem.IVisualElem[] elems, out bool bHasParent)
		{
			bHasParent = false;

			// 0..n elements
			if (elems.Length < 1)
			{
				return false;
			}

			PELTELOR.ElreVia.VisualElem.IVisualElem nestedParent = null;
			int iIndex = 0;
			foreach (PELTELOR.ElreVia.VisualElem.IVisualElem elem in elems)
			{
				IVisualElem13 ve13 = elem as IVisualElem13;
				if (ve13 == null)
				{
					return false;
				}

				// 1. loop
				if (ve13.NestedElementParent != null && nestedParent == null && iIndex == 0)
				{
					nestedParent = ve13.NestedElementParent;
				}
				// ERROR: first elem had a nested elem parent, but this one has none
				else if (ve13.NestedElementParent == null && nestedParent != null)
				{
					return false;
				}
				// ERROR: first elem had no nested elem parent, but this one has
				else if (ve13.NestedElementParent != null && nestedParent == null && iIndex != 0)
				{
					return false;
				}
				// ERROR: nested elem parents are not the same
				else if (ve13.NestedElementParent != null && nestedParent != null && iIndex != 0 && ve13.NestedElementParent != nestedParent)
				{
					return false;
				}
				// else test next elem

				iIndex++;
			}

			// Reached only when every element agreed, so a non-null nestedParent is shared by all
			// of them.
			bHasParent = nestedParent != null;
			return true;
		}

		private void GroupOrUngroupIfNecessary(bool shiftPressed)
		{
			// Adapts the enumerable-based handler delegates to the array-based group methods, each
			// of which records one undoable action.
			this.CheckForGroupUngroupAction(shiftPressed, (group, affectedElems) => this.AddElementsToGroup(group, affectedElems.ToArray()), (group, affectedElems, moveOnly) => this.RemoveElementsFromGroup(group, affectedElems.ToArray(), moveOnly));
		}

		/// <summary>
		/// Runs only when the selection shares one nested parent; that check also fails for an
		/// empty selection, which guarantees that elems[0] below exists. The union of all selected
		/// rectangles is compared with group bounds. The first block may move the selection out of
		/// a fixed-scale GroupBox parent. The second block offers every unselected top-level group
		/// that contains the union as a new target.
		/// </summary>
		private void CheckForGroupUngroupAction(bool shiftPressed, GroupHandler groupHandler, UngroupHandler ungroupHandler)
		{
			Debug.Assert(groupHandler != null, "groupHandler != null");
			Debug.Assert(ungroupHandler != null, "ungroupHandler != null");

			bool bHasParent = false;
			if (!this.HasSameNestedElementParent(CurrentVisualElemList.SelectedElements, out bHasParent))
			{
				return;
			}

			List<Guid> selectedElements = new List<Guid>();

			foreach (IVisualElem selected in CurrentVisualElemList.SelectedElements)
			{
				selectedElements.Add(selected.Identification);
			}

			List<IVisualElem> elems = new List<IVisualElem>();
			elems.AddRange(CurrentVisualElemList.SelectedElements);

			IVisualElem13 ve131 = elems[0] as IVisualElem13;
			Rectangle regRect = new Rectangle();

			// calculate surrounding rect of selected elements
			foreach (IVisualElem elem in elems)
			{
				Rectangle rect = new Rectangle();
				((IVisualElem13)elem).GetRect(ref rect, true, true, true);

				// The first rectangle seeds the union; after that each rectangle widens it.
				// Example: (0,0,10,10) and (20,5,10,10) give (0,0,30,15).
				if (regRect == Rectangle.Empty)
				{
					regRect = rect;
				}
				else
				{
					regRect = Rectangle.Union(rect, regRect);
				}
			}

			// This branch applies only to a GroupBox parent whose scale type is Fixed; other
			// parents are left to the new-group check below.
			if (bHasParent && ScaledElementPropertiesCache.DetermineFrameType(((IVisualElem13)elems[0]).NestedElementParent.DescriptionTree) == ScaleType.Fixed && ((IVisualElem13)elems[0]).NestedElementParent.ElementName == "GroupBox")
			{
				Rectangle groupBoxRect = new Rectangle();
				IVisualElem13 ve13 = ve131.NestedElementParent as IVisualElem13;
				// GroupBox is element itself!
				if (ve13 != null)
				{
					ve13.GetRect(ref groupBoxRect, true, true, true);
				}
				else
				{
					// group is visu; that means bounds X=Y=0

					ve131.NestedElementParent.GetRect(ref groupBoxRect, true, true);
					groupBoxRect.X = 0;
					groupBoxRect.Y = 0;
				}

				// If the combined bounds leave the GroupBox, the selection is taken out of it with
				// the move flag set rather than deleted.
				if (!groupBoxRect.Contains(regRect))
				{
					// ungroup move elements
					ungroupHandler(ve131.NestedElementParent.Identification, selectedElements.ToArray(), true);
				}
				// else: move

				else
				{
					Guid gIsGroup = ve131.NestedElementParent.Identification;

					// test if it is located on a new group: group can be element or visu
					Guid gdGroup;
					bool bIsInGroup, bContained;

					this.IsInGroupLocation(regRect, ve131.NestedElementParent, elems[0], out bIsInGroup, out gdGroup, out bContained);

					// Ungroups only when the bounds fall inside a different group that does not
					// already hold the element and that ShouldAddElemToGroup accepts for the
					// current Shift state.
					if (gdGroup != Guid.Empty && gIsGroup != gdGroup && !bContained && this.ShouldAddElemToGroup(gdGroup, shiftPressed))
					{
						ungroupHandler(ve131.NestedElementParent.Identification, selectedElements, true);
					}
				}
			}
			
			// check for new group
			{
				List<IVisualElem> slElemsOfVisu = new List<IVisualElem>();

				// Copies the top-level elements into a list before the loop, so grouping actions
				// triggered by the handler do not change the sequence being enumerated.
				foreach (IVisualElem elem2 in this.CurrentVisualElemList as IEnumerable)
				{
					slElemsOfVisu.Add(elem2);
				}

				foreach (IVisualElem elemDisplay in slElemsOfVisu)
				{
					// Selected groups and elems[0] are skipped so that the selection is never
					// grouped into itself.
					if (Utilities.IsGroupElement(elemDisplay) && elemDisplay is IVisualElem13 && elemDisplay != elems[0] && elemDisplay.Selected == false)
					{
						Guid gd;
						bool bIsInGroup, bContained;

						this.IsInGroupLocation(regRect, elemDisplay, elems[0], out bIsInGroup, out gd, out bContained);

						if (bIsInGroup && !bContained && this.ShouldAddElemToGroup(gd, shiftPressed))
						{
							// group move elements
							groupHandler(gd, selectedElements);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false when the group id no longer resolves to an element. Otherwise Shift
		/// inverts the default answer: the unary ! binds before ^. Example: IsGroupElement(group,
		/// true) false and Shift up gives true ^ false = true; the same group with Shift down gives
		/// false.
		/// </summary>
		private bool ShouldAddElemToGroup(Guid groupIdent, bool shiftPressed)
		{
			IVisualElem group = this.FindElementByIdentification(groupIdent);

			if (group == null)
			{
				return false;
			}

			return !Utilities.IsGroupElement(group, true) ^ shiftPressed;
		}

		/// <summary>
		/// Wraps the change in one undoable action so that a single undo reverses it, then
		/// repaints.
		/// </summary>
		internal void AddElementsToGroup(Guid gdGroup, Guid[] selectedIds)
		{
			this.PerformUndoActions(new IUndoableAction[] { new AddElementsToGroupAction(this, selectedIds, gdGroup) }, true);
			Invalidate();
		}

		internal void RemoveElementsFromGroup(Guid gdGroup, Guid[] selectedIds, bool bMoveInsteadOfDelete)
		{
			this.PerformUndoActions(new IUndoableAction[] { new RemoveElementsFromGroupAction(this, selectedIds, gdGroup, bMoveInsteadOfDelete) }, true);
			Invalidate();
		}

		/// <summary>
		/// Uses the same remove action as RemoveElementsFromGroup, with the move-or-delete choice
		/// passed through.
		/// </summary>
		internal void MoveElementsInGroup(Guid gdGroup, Guid[] selectedIds, bool bMoveInsteadOfDelete)
		{
			this.PerformUndoActions(new IUndoableAction[] { new RemoveElementsFromGroupAction(this, selectedIds, gdGroup, bMoveInsteadOfDelete) }, true);
			Invalidate();
		}

		/// <summary>
		/// bInFront and bByOne are handed to the action, which chooses the new z-order position
		/// inside the group.
		/// </summary>
		internal void MoveElementsInGroupOrder(Guid gdGroup, Guid[] selectedIds, bool bInFront, bool bByOne)
		{
			this.PerformUndoActions(new IUndoableAction[] { new MoveElementsInGroupAction(this, selectedIds, gdGroup, bInFront, bByOne) }, true);
			Invalidate();
		}

		/// <summary>
		/// Non-null only when exactly one element is selected, its type name matches ignoring case,
		/// and it implements IVisualElem8. The two properties below follow the same rule.
		/// </summary>
		internal IVisualElem8 CurrentlySelectedAlarmTable
		{
			get
			{
				IVisualElem8 currentlySelectedElement = null;
				IVisualElem[] selectedElements = this.CurrentVisualElemList.SelectedElements;
				if (selectedElements.Length == 1 && selectedElements[0].TypeName.Equals("VisuFbElemAlarmTable", StringComparison.OrdinalIgnoreCase))
				{
					currentlySelectedElement = selectedElements[0] as IVisualElem8;
				}
				return currentlySelectedElement;
			}
		}
		internal IVisualElem8 CurrentlySelectedAlarmBanner
		{
			get
			{
				IVisualElem8 currentlySelectedElement = null;
				IVisualElem[] selectedElements = this.CurrentVisualElemList.SelectedElements;
				if (selectedElements.Length == 1 && selectedElements[0].TypeName.Equals("VisuFbElemAlarmBanner", StringComparison.OrdinalIgnoreCase))
				{
					currentlySelectedElement = selectedElements[0] as IVisualElem8;
				}
				return currentlySelectedElement;
			}
		}

		internal IVisualElem8 CurrentlySelectedTrace
		{
			get
			{
				IVisualElem8 currentlySelectedElement = null;
				IVisualElem[] selectedElements = this.CurrentVisualElemList.SelectedElements;
				if (selectedElements.Length == 1 && selectedElements[0].TypeName.Equals("VisuFbElemRuntimeTrace", StringComparison.OrdinalIgnoreCase))
				{
					currentlySelectedElement = selectedElements[0] as IVisualElem8;
				}
				return currentlySelectedElement;
			}
		}

		/// <summary>
		/// Returns the selected trend when it is the only selection, otherwise null with the index
		/// left at -1. The index counts trend elements in the top-level list up to and including
		/// the selected one, so it starts at 1. Example: [Trend A, Rectangle, Trend B (selected)]
		/// gives 2. If the selected trend is not in the top-level list, the count ends at the total
		/// number of top-level trends.
		/// </summary>
		internal IVisualElem8 GetCurrentlySelectedTrend(out int iIndexOfTrendWithinAllTrends)
		{
			iIndexOfTrendWithinAllTrends = -1;

			IVisualElem8 currentlySelectedElement = null;
			
			IVisualElem[] selectedElements = this.CurrentVisualElemList.SelectedElements;
			if (selectedElements.Length == 1 && selectedElements[0].TypeName.Equals("VisuFbElemTrend", StringComparison.OrdinalIgnoreCase))
			{
				currentlySelectedElement = selectedElements[0] as IVisualElem8;
			}

			// determine all trend from current visual at this position
			if (currentlySelectedElement != null)
			{
				IVisualElemList visualElemsCurrent = this.CurrentVisualElemList;
				int cElems = visualElemsCurrent.Count;
				int iI = 0;
				iIndexOfTrendWithinAllTrends = 0;
				bool bStop = false;
				while (iI < cElems && !bStop)
				{
					IVisualElem visualElem = visualElemsCurrent[iI];
					if (visualElem.TypeName.Equals("VisuFbElemTrend", StringComparison.OrdinalIgnoreCase))
					{
						iIndexOfTrendWithinAllTrends++;

						if (visualElem == currentlySelectedElement)
						{
							bStop = true;
						}
					}

					// iI stays on the matching element once bStop is set; the loop ends through
					// the bStop condition.
					if (!bStop)
					{
						iI++;
					}
				}
			}

			return currentlySelectedElement;
		}

		internal void UpdateAndInvalidate()
		{
			UpdatePropertyView();
			Invalidate();
		}

		/// <summary>
		/// Searches the element's own description tree first, then the trees of its complex inputs.
		/// complexInput stays null unless the match came from an input. The first match in
		/// depth-first order is returned, and null is returned when the id is absent.
		/// </summary>
		private ITypeNode FindTypeNodeById(IVisualElem elem, short sId, out IComplexInput complexInput)
		{
			complexInput = null;
			
			foreach (ITypeNode tn in elem.DescriptionTree.TypeNodes)
			{
				ITypeNode tnFound = this.FindTypeNodeById(tn, sId);

				if (tnFound != null)
				{
					return tnFound;
				}
			}

			foreach (IComplexInput c in elem.InputConfiguration.ComplexInputs)
			{
				foreach (ITypeNode tn in c.DescriptionTree.TypeNodes)
				{
					ITypeNode tnFound = this.FindTypeNodeById(tn, sId);

					if (tnFound != null)
					{
						complexInput = c;
						return tnFound;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Pre-order search: the node itself is tested before its children, so for duplicate ids
		/// the match nearest the root in the earliest branch wins.
		/// </summary>
		private ITypeNode FindTypeNodeById(ITypeNode tnParent, short sId)
		{
			Debug.Assert(tnParent != null);

			if (tnParent.IdNumber == sId)
			{
				return tnParent;
			}

			foreach (ITypeNode tn in tnParent)
			{
				ITypeNode tnFound = this.FindTypeNodeById(tn, sId);
				if (tnFound != null)
				{
					return tnFound;
				}
			}

			return null;
		}

		private IPropertyView FindPropertyView()
		{
			foreach (IView view in APEnvironment.Engine.Frame.GetViews())
			{
				// Matches on the interface's full name via reflection rather than by a type cast;
				// the first such view found is returned.
				if (ReflectionHelper.CheckImplementsInterface(view.GetType(), typeof(IPropertyView).FullName))
				{
					return view as IPropertyView;
				}
			}

			return null;
		}

		/// <summary>
		/// If no property view is open, one is opened through its view factory and the lookup is
		/// repeated. The property view is then made the active view. The result can still be null
		/// when opening fails.
		/// </summary>
		private IPropertyView AssurePropertyViewShown()
		{
			IPropertyView propView = this.FindPropertyView();
			if (null == propView)
			{
				IView view2 = APEnvironment.Engine.Frame.OpenView(GUID_VIEWPROPERTIEFACTORY, null);
				if (view2 != null)
				{
					APEnvironment.Engine.Frame.ActiveView = view2;
				}
				propView = FindPropertyView();
			}
			if (propView != null)
			{
				if (propView is IView)
				{
					APEnvironment.Engine.Frame.ActiveView = propView as IView;
				}
			}
			return propView;
		}

		private void OnVisuConnectionError(object sender, System.EventArgs e)
		{
			// Only schedules the logout; the monitoring tick acts on the flag, measuring from the
			// recorded tick count.
			_bLogoutOnNextMonitoringTick = true;
			_lLogoutOnNextMonitoringTickStartTime = Utilities.TickCount;
		}

		#region IGenericInterfaceExtensionProvider Members
		/// <summary>
		/// The three event members forward to the base provider and throw NotSupportedException
		/// when none is set.
		/// </summary>
		public void AttachToEvent(string stEvent, GenericEventDelegate callback)
		{
			if (_baseGenericInterfaceExtensionProvider != null)
				_baseGenericInterfaceExtensionProvider.AttachToEvent(stEvent, callback);
			else
				throw new System.NotSupportedException();
		}

		public void DetachFromEvent(string stEvent, GenericEventDelegate callback)
		{
			if (_baseGenericInterfaceExtensionProvider != null)
				_baseGenericInterfaceExtensionProvider.DetachFromEvent(stEvent, callback);
			else
				throw new System.NotSupportedException();
		}

		public void RaiseEvent(string stEvent, XmlDocument eventData)
		{
			if (_baseGenericInterfaceExtensionProvider != null)
				_baseGenericInterfaceExtensionProvider.RaiseEvent(stEvent, eventData);
			else
				throw new System.NotSupportedException();
		}

		/// <summary>
		/// Lists exactly the seven names handled by CallFunction. A null name throws; any other
		/// name gives false.
		/// </summary>
		public bool IsFunctionAvailable(string stFunction)
		{
			if (stFunction == null)
				throw new ArgumentNullException("stFunction");

			switch (stFunction)
			{
				case "DoNotSaveProvider":
				case "GetExpandedNodes":
				case "SetExpandedNodes":
				case "GetExpansionType":
				case "GetPersistenceGuid":
				case "GetTopmostNode":
				case "SetTopmostNode":
					return true;
			}
			return false;
		}

		/// <summary>
		/// Every result is an XML document with an Output root; unknown function names return it
		/// empty. The Get functions read the persistence guid from a Value child, while the Set
		/// functions read PersistenceGuid plus their data child. A missing child makes the indexer
		/// return null, and the InnerText access then throws.
		/// </summary>
		public XmlDocument CallFunction(string stFunction, XmlDocument functionData)
		{
			if (stFunction == null)
				throw new ArgumentNullException("stFunction");
			if (functionData == null)
				throw new ArgumentNullException("functionData");

			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("Output"));

			Guid persistenceGuid = Guid.Empty;

			switch (stFunction)
			{
				case "DoNotSaveProvider":
					doc.DocumentElement.InnerText = XmlConvert.ToString(true);
					break;

				case "GetExpansionType":
					doc.DocumentElement.InnerText = XmlConvert.ToString((int)this.ExpansionType);
					break;

				case "GetPersistenceGuid":
					doc.DocumentElement.InnerText = XmlConvert.ToString(this.PersistenceGuid);
					break;

				case "GetExpandedNodes":
					persistenceGuid = XmlConvert.ToGuid(functionData.DocumentElement["Value"].InnerText);
					AddStringListToXmlElement(doc, doc.DocumentElement, GetExpandedNodes(persistenceGuid));
					break;

				case "SetExpandedNodes":
					persistenceGuid = XmlConvert.ToGuid(functionData.DocumentElement["PersistenceGuid"].InnerText);
					string[] expandedNodes = ReadStringListFromXmlElement(functionData.DocumentElement["ExpandedNodes"]);
					SetExpandedNodes(persistenceGuid, expandedNodes);
					break;

				case "GetTopmostNode":
					persistenceGuid = XmlConvert.ToGuid(functionData.DocumentElement["Value"].InnerText);
					// Node names are encoded with EncodeName, and SetTopmostNode decodes with
					// DecodeName, so names containing characters that are invalid in XML names
					// survive the round trip.
					doc.DocumentElement.InnerText = XmlConvert.EncodeName(GetTopmostNode(persistenceGuid));
					break;

				case "SetTopmostNode":
					persistenceGuid = XmlConvert.ToGuid(functionData.DocumentElement["PersistenceGuid"].InnerText);
					string topMostNode = XmlConvert.DecodeName(functionData.DocumentElement["TopmostNode"].InnerText);
					SetTopmostNode(persistenceGuid, topMostNode);
					break;
			}

			return doc;
		}

		/// <summary>
		/// Writes the strings as a StringList element holding one String child per entry, in array
		/// order; an empty array gives an empty StringList.
		/// </summary>
		private void AddStringListToXmlElement(XmlDocument document, XmlElement element, string[] strings)
		{
			XmlElement listElement = document.CreateElement("StringList");

			foreach (string s in strings)
			{

				XmlElement stringElement = document.CreateElement("String");
				stringElement.InnerText = s;
				listElement.AppendChild(stringElement);
			}

			element.AppendChild(listElement);
		}

		private string[] ReadStringListFromXmlElement(XmlElement element)
		{
			List<string> strings = new List<string>();
			// GetElementsByTagName searches all descendants, not only direct children.
			foreach (XmlElement e in element.GetElementsByTagName("String"))
			{
				strings.Add(e.InnerText);
			}

			return strings.ToArray();
		}
		#endregion

		#region Implementation of IKeyHandlingView
		public bool InterceptKeys
		{
			get
			{
				// Only route keyinput to editor if we are in online mode and if we currently have the keyboard focus
				if (_onlineRenderer != null && KeyboardUsageActive)
				{
					// Control.FromChildHandle maps the native focus handle to the owning WinForms
					// control, so focus on an inner child window also counts.
					IntPtr ptrFocus = User32.GetFocus();
					Control currentFocusControl = ptrFocus != IntPtr.Zero ? Control.FromChildHandle(ptrFocus) : null;

					if (currentFocusControl == Control)
						return true;
				}
				return false;
			}
		}

		public bool HandleKeyDown(KeyEventArgs key)
		{
			// Keys are queued only in online mode; otherwise false is returned so the host handles
			// the key itself.
			return (_onlineRenderer != null) && HandleKeyQueued(true, key.KeyCode, key.Modifiers);
		}

		public bool HandleKeyUp(KeyEventArgs key)
		{
			return (_onlineRenderer != null) && HandleKeyQueued(false, key.KeyCode, key.Modifiers);
		}
		#endregion

		/// <summary>
		/// Builds the list node for one element, building the nodes of its nested elements first.
		/// Each nesting level numbers its siblings from 0: the outer counter is saved, reset for
		/// the children and restored afterwards. Example: top-level [A, G(x, y), B] gives A=0, x=0,
		/// y=1, G=1, B=2. Nodes are added to alNodes after their children, so the flat list is in
		/// post-order.
		/// </summary>
		private void CreateElemNode(ref int iIndex, IVisualElem elem, IVisualElemListNodeItemFactory factory, Hashtable htImages, ArrayList alNodes, IVisualElemListNode parent)
		{
			IVisualElemListNode node = factory.CreateVisualElemListNode();
			IVisualElemListItem2 item = (IVisualElemListItem2)factory.CreateVisualElemListItem();

			IVisualElem6 nestedElem = elem as IVisualElem6;

			{
				node = factory.CreateVisualElemListNode();

				item =  (IVisualElemListItem2)factory.CreateVisualElemListItem();

				if (elem.Selected)
				{
					node.Selected = true;
				}

				if (elem is IVisualElem17 && item is IVisualElemListItem3)
				{
					((IVisualElemListItem3)item).RectangleType = ((IVisualElem17)elem).RectangleType;
				}

				{
					if (nestedElem != null)
					{
						// The Id is what SelectElementFromNodeId later uses to map a list node
						// back to its element.
						item.Id = nestedElem.Id;

						if (nestedElem.NestedElements != null && nestedElem.NestedElements.Length > 0)
						{
							int oldIndex = iIndex;

							iIndex = 0;
							
							foreach (IVisualElem nestedElemElement in nestedElem.NestedElements)
							{
								CreateElemNode(ref iIndex, nestedElemElement, factory, htImages, alNodes, node);
							}

							// iterate back to overall index 
							iIndex = oldIndex;
						}
					}
				}

				string strTypeName = Utilities.FindTranslatedElementType(elem);
					
				Rectangle rect = new Rectangle();
				elem.GetRect(ref rect, true, true);

				item.Position = rect;
				item.Name = elem.InstanceName;
				item.Type = strTypeName;
				item.Index = iIndex++;

				// Icons are keyed by toolbox item name and looked up by translated type name;
				// types with no entry get no image.
				if (htImages.ContainsKey(item.Type))
				{
					item.Image = ((System.Drawing.Icon)(htImages[item.Type])).ToBitmap();
				}

				if ((elem as IVisualElem14) != null)
				{
					// One access right other than NONE is enough to flag the item, so the loop
					// stops there.
					foreach (IVisuAccessRightInfo rightInfo in (elem as IVisualElem14).UserMgmtAccesRights)
					{
						if (rightInfo.AccessRight != VisuAccessRightType.NONE)
						{
							item.LimitedAccessRights = true;
							break;
						}
					}
				}

				node.Item = item;
				node.ParentNode = parent;

				// Top-level nodes have no parent; nested nodes are also attached to their parent's
				// child list as well as to the flat list.
				if (parent != null)
				{
					parent.AppendChild(node);
				}

				alNodes.Add(node);
			}
		}

		/// <summary>
		/// Returns the flat list of all nodes, nested ones included. Any exception is swallowed, so
		/// the result holds whatever nodes were built before the failure; it is empty if the
		/// toolbox lookup fails.
		/// </summary>
		public IVisualElemListNode[] VisualElemListNodes
		{
			get
			{
				ArrayList alNodes = new ArrayList();
				try
				{
					ToolboxItems toolboxItems = VisualObjectManager.Singleton.GetAvailableToolBoxItems(this, true, this._htAvailableTargetVisualElements, this._htAdditionalAvailableTargetVisualElements, this._htNotAvailableTargetVisualElements, this._htInverseAvailableTargetVisualElements, this._visualInformationService2, 100, true);
					Hashtable htImages = new Hashtable();
					foreach (IToolBoxItem item in toolboxItems)
					{
						// When several toolbox items share a name, the first icon is kept.
						if (!htImages.ContainsKey(item.Name))
						{
							htImages.Add(item.Name, item.SmallIcon);
						}
					}
						
					IVisualElemList visualElemList = this.CurrentVisualElemList;

					int iIndex = 0;

					IVisualElemListNodeItemFactory factory = APEnvironment.CreateVisualElemListNodeItemFactory();

					for (int i = 0; i < visualElemList.Count; i++)
					{
						this.CreateElemNode(ref iIndex, visualElemList.GetVisualElem(i), factory, htImages, alNodes, null);
					}
				}
				catch (Exception)
				{
				}
				IVisualElemListNode[] nodes = new IVisualElemListNode[alNodes.Count];
				alNodes.CopyTo(nodes);
				return nodes;
			}

		}

		/// <summary>
		/// Builds the same name-to-icon table as VisualElemListNodes; an exception yields an empty
		/// or partial table.
		/// </summary>
		public Hashtable ImageHashtable
		{
			get
			{
				Hashtable htImages = new Hashtable();
				try
				{
					ToolboxItems toolboxItems = VisualObjectManager.Singleton.GetAvailableToolBoxItems(this, true, this._htAvailableTargetVisualElements, this._htAdditionalAvailableTargetVisualElements, this._htNotAvailableTargetVisualElements, this._htInverseAvailableTargetVisualElements, this._visualInformationService2, 100, true);

					foreach (IToolBoxItem item in toolboxItems)
					{
						if (!htImages.ContainsKey(item.Name))
						{
							htImages.Add(item.Name, item.SmallIcon);
						}
					}
				}
				catch (Exception)
				{
				}
				return htImages;
			}
		}

		/// <summary>
		/// Selects the element whose Id matches the node, searching nested elements only below
		/// non-matching elements. Only the first match that implements IVisualElem15 is marked
		/// FirstSelected; iSel counts such marks, and later matches are only selected.
		/// </summary>
		private void SelectElementFromNodeId(IVisualElem elem, IVisualElemListNode node, ref int iSel)
		{
			if (!(elem is IVisualElem6))
			{
				return;
			}

			IVisualElem6 nestedElem = (IVisualElem6)elem;

			if (nestedElem.Id == node.Item.Id)
			{
				nestedElem.Selected = true;
				// elem matching node.Item.Id is not allowd to overwritte first selected elem
				if (iSel == 0 && nestedElem is IVisualElem15)
				{
					((IVisualElem15)nestedElem).FirstSelected = true;
					iSel++;
				}
			}
			else
			{
				if (nestedElem.NestedElements != null && nestedElem.NestedElements.Length > 0)
				{
					foreach (IVisualElem6 nestedElem2 in ((IVisualElem5)elem).NestedElements)
					{
						this.SelectElementFromNodeId(nestedElem2, node, ref iSel);
					}
				}
			}
		}

		/// <summary>
		/// A null array leaves the selection untouched. Otherwise all elements are deselected
		/// first, then every node is matched against every top-level element tree. The order of
		/// selectedNodes therefore decides which element becomes FirstSelected.
		/// </summary>
		public void ChangeSelection(IVisualElemListNode[] selectedNodes)
		{
			if (selectedNodes != null)
			{
				IVisualElemList visualElemList = this.CurrentVisualElemList;
				visualElemList.SelectAll(false);
				int iSel = 0; // first selected element

				foreach (IVisualElemListNode selectedNode in selectedNodes)
				{
					for (int i = 0; i < visualElemList.Count; i++)
					{
						this.SelectElementFromNodeId(visualElemList.GetVisualElem(i), selectedNode, ref iSel);
					}
				}
				this.UpdatePropertyView();
				this.Invalidate();
			}
		}

		public event EventHandler VisualElemListUpdate;

		/// <summary>
		/// With no subscribers the call does nothing.
		/// </summary>
		internal void RaiseVisualElemListUpdate()
		{
			if (VisualElemListUpdate != null)
			{
				VisualElemListUpdate(this, EventArgs.Empty);
			}
		}

		internal event EventHandler<EventArgs> OnlineModeChanged;

		/// <summary>
		/// Notifies subscribers of the online mode change, then clears the hosted controls.
		/// </summary>
		internal void RaiseOnlineModeChanged()
		{
			if (OnlineModeChanged != null)
			{
				OnlineModeChanged(this, EventArgs.Empty);
			}
			//raise this before clearing controls, clearing must stop the controls threads (e.g. trace reading data from receive buffer)
			ClearControls();
		}
	}
}
