namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>A visual element of a visualisation.</summary>
	public interface IVisualElem
	{
		/// <summary>The element's identity, kept over copies and saves (a pasted copy gets a new one).</summary>
		System.Guid Identification { get; set; }

		/// <summary>The name of the element's type.</summary>
		string TypeName { get; }

		/// <summary>The element's type description.</summary>
		ITypeNodeTree DescriptionTree { get; }

		/// <summary>Whether the element is a frame that shows other visualisations.</summary>
		bool IsFrame { get; }

		/// <summary>The name of the element's instance in the generated code.</summary>
		string InstanceName { get; set; }

		/// <summary>The element's input configuration.</summary>
		IInputConfiguration InputConfiguration { get; }

		/// <summary>The element's member at the path, with its value.</summary>
		IVisualElemMember GetVisualElemMember(string stMemberId);

		/// <summary>The object (visualisation) the element stands in.</summary>
		System.Guid OwningObjectGuid { get; set; }

		/// <summary>What a frame element shows; null for other elements.</summary>
		IVisualFrameInfo FrameInformation { get; }

		/// <summary>Whether the element is to be painted again (set once it changed).</summary>
		bool Repaint { get; set; }

		/// <summary>The element's rectangle, in the visualisation's coordinates.</summary>
		void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder);

		/// <summary>The name of the element's kind as the element list shows it (e.g. "GroupBox").</summary>
		string ElementName { get; }

		/// <summary>Raised when the element changed (the editor repaints it).</summary>
		event VisualElementChangedHandler ElementChanged;

		/// <summary>Has the element bring itself up to date with what the flags say changed.</summary>
		void Update(VisualUpdateFlags flags);

		/// <summary>Moves the element's modify point (4: the bottom-right corner of a rectangle) from one position to
		/// another; the start point and the kind of change are the editor's, as the user made it.</summary>
		void ModifyPoint(int nModifyPoint, System.Drawing.Point ptFrom, System.Drawing.Point ptTo, System.Drawing.Point ptStart, ModifyPointAction action);

		/// <summary>Writes the values into the element's property nodes (one value a node); gives back what undoing
		/// the change writes into the same nodes.</summary>
		System.Collections.ArrayList PropertiesChanged(PELTELOR.ElreVia.PropertyView.IPropertyViewNode[] nodes, System.Collections.ArrayList values);

		/// <summary>Has the element take over the property changes written into it.</summary>
		void UpdateChanges();

		/// <summary>The element's text (its lines separated by '\n'), as the editor's in-place text edit changes it.</summary>
		string Text { get; set; }

		/// <summary>Whether the element is selected in the editor.</summary>
		bool Selected { get; set; }

		/// <summary>Moves the element by the distances, in the visualisation's coordinates.</summary>
		void Offset(int nX, int nY);

		/// <summary>The modify point the mouse took (its number) and where it is now.</summary>
		void GetModifyPoint(ref int nModifyPoint, ref System.Drawing.Point pt);

		/// <summary>A mouse message while the element's modify point is dragged in the editor; true once the
		/// modification is finished (the editor then records it as one undoable action).</summary>
		bool HandleMouse(System.Windows.Forms.Control editor, MessageType mtType, int x, int y);

		/// <summary>The property node that shows what the key names (a type node's CRC id number, an input action,
		/// the instance name), or null.</summary>
		object GetPropertyNodeAsObject(object key);

		/// <summary>The root of the element's property nodes (built on first call).</summary>
		PELTELOR.ElreVia.PropertyView.IPropertyViewNode GetPropertyRootNode();


		/// <summary>Handles the mouse while the element is being drawn in the editor (from the toolbox); true once the
		/// element is complete.</summary>
		bool HandleMouseOnCreate(PELTELOR.ElreVia.VisualEditor.IVisualEditor editor, MessageType mtType, int x, int y);


		/// <summary>Sets the element's rectangle, in the visualisation's coordinates.</summary>
		void SetRect(int x, int y, int nWidth, int nHeight);
	}

	/// <summary>A visual element whose members are found by their member id.</summary>
	public interface IVisualElem5 : IVisualElem
	{
		/// <summary>The elements nested in this one (a group's elements), or null.</summary>
		IVisualElem[] NestedElements { get; set; }

		/// <summary>The element's members, in their order.</summary>
		IVisualElemMemberList MemberList { get; }

		/// <summary>The input events of the element's own inner configuration (besides the ones the user configures).</summary>
		IInputEvent[] InternalInputEvents { get; }
	}

	/// <summary>The elements of a visualisation, in their order.</summary>
	public interface IVisualElemList : System.Collections.IEnumerable
	{
		int Count { get; }

		IVisualElem this[int iIndex] { get; set; }

		/// <summary>The element at the index (as the indexer gives it).</summary>
		IVisualElem GetVisualElem(int iIndex);

		/// <summary>Has the elements bring themselves up to date with what the flags say changed.</summary>
		void Update(VisualUpdateFlags flags);

		/// <summary>Takes the element out of the list; false where it is not in it.</summary>
		bool Remove(IVisualElem elem);

		/// <summary>Appends the element at the end of the list.</summary>
		void Add(IVisualElem elem);

		/// <summary>Moves the selected elements by the offset.</summary>
		void OffsetSelection(int xOff, int yOff);

		/// <summary>The element's index in the list, or -1.</summary>
		int FindElement(IVisualElem elem);

		/// <summary>The index of the topmost element at the point, or -1.</summary>
		int FindElement(int x, int y);

		/// <summary>The number of selected elements.</summary>
		int SelectionCount { get; }

		/// <summary>Puts the element into the list at the index (the count appends it).</summary>
		void Insert(int iIndex, IVisualElem elem);

		/// <summary>The selected elements, in their order (those nested in groups after the top-level ones).</summary>
		IVisualElem[] SelectedElements { get; }

		/// <summary>Selects every top-level element, or deselects every element.</summary>
		void SelectAll(bool bSelect);

		/// <summary>Paints the marks of the selected elements (in the visualisation's coordinates).</summary>
		void PaintSelection(System.Drawing.Graphics grfx);

		/// <summary>A click at the point: selects the topmost element there (Shift adds it to the selection, Ctrl
		/// toggles it); a click beside every element without Shift or Ctrl deselects all. True where the click is on a
		/// selected element (the editor then drags the selection).</summary>
		bool Select(System.Windows.Forms.Control editor, int x, int y, bool bShift, bool bControl);

		/// <summary>The index of the selected element whose modify point is at the point, or -1.</summary>
		int FindToModify(int x, int y);

		/// <summary>The index of the selected element at the point whose text is edited in place, with its rectangle,
		/// or -1.</summary>
		int FindToEdit(int x, int y, out System.Drawing.Rectangle rect);

		/// <summary>The element whose modify point FindToModify found.</summary>
		IVisualElem GetVisualElemToModify(int iIndex);

		/// <summary>Selects the elements that lie inside the rectangle (with bShift in addition to the selection).</summary>
		void SelectRect(ref System.Drawing.Rectangle rect, bool bShift);

		/// <summary>The rectangle around the selected elements (empty for no selection).</summary>
		void GetSelectionRect(ref System.Drawing.Rectangle rect);

		/// <summary>The cursor over the point, or null for the editor's own.</summary>
		System.Windows.Forms.Cursor GetCursor(int x, int y, ref CursorState state);

		/// <summary>Whether an element is to be brought up to date with what the flags say changed.</summary>
		bool IsToUpdate(VisualUpdateFlags flags);
	}

	/// <summary>The elements of a visualisation with the visualisation's background.</summary>
	public interface IVisualElemList3 : IVisualElemList
	{
		IBackgroundSettings Background { get; }
	}

	/// <summary>A visualisation's background: an image of an image pool.</summary>
	public interface IBackgroundSettings
	{
		bool UseBackgroundBitmap { get; set; }

		/// <summary>The id of the background image, or null or empty for none.</summary>
		string BackgroundBitmapId { get; set; }

		bool UseBackgroundColor { get; set; }

		/// <summary>The background colour as ARGB.</summary>
		int BackgroundColor { get; set; }
	}

	/// <summary>What changed for the elements of a visualisation (elements update what depends on it).</summary>
	[System.Flags]
	public enum VisualUpdateFlags
	{
		None = 0,

		/// <summary>A symbol (a nested visualisation or library element) the elements use changed.</summary>
		NestedSymbolChanged = 1,

		/// <summary>The text lists the elements' texts are found in are to be looked up again.</summary>
		UpdateTextlist = 2,

		/// <summary>The element's position, size or points changed.</summary>
		GeometryChange = 4,

		/// <summary>What the target (device) allows for the elements changed.</summary>
		ExternTargetProps = 8,

		/// <summary>The element's size or layout changed (its hotkeys, shown in it, for one).</summary>
		Resize = 16,

		/// <summary>The styles the elements are drawn in are to be looked up again.</summary>
		ResolveStyles = 32,

		/// <summary>The area the elements cover is to be painted again.</summary>
		InvalidateArea = 64
	}

	/// <summary>A visual element with sub-elements (a group's, a table's) and the input events it reacts to.</summary>
	public interface IVisualElem8 : IVisualElem6, IVisualElemMemberProvider
	{
		IInputEvent[] InputEvents { get; }

		IVisualElemList GetSubElements();

		/// <summary>Tells the element what the target allows (null for no constraints).</summary>
		void SetTargetConstraints(IVisualElemTargetConstraint[] constraints);

		/// <summary>Whether the element shows a text the editor may edit in place.</summary>
		bool SupportsText();

		/// <summary>A key pressed (bDown) or released while the element is the only selected one, with the last mouse
		/// position in the canvas.</summary>
		void HandleKeyboardEvent(bool bDown, System.Windows.Forms.Keys key, System.Windows.Forms.Keys modifiers, int x, int y);

		/// <summary>A mouse message while the element is modified in the editor; gives the undoable actions it made and
		/// whether it needs further messages (the editor then updates cursor and property view).</summary>
		PELTELOR.ElreVia.Core.Objects.IUndoableAction[] HandleMouse(System.Windows.Forms.Control editor, MessageType mtType, int x, int y, out bool bRequiredFurtherAction);

		/// <summary>Puts the element's centre (its rotation point) into the middle of its rectangle.</summary>
		void UpdateCenter();
	}

	/// <summary>One member of a visual element and its value.</summary>
	public interface IVisualElemMember
	{
		object Value { get; set; }

		/// <summary>The number of the member's type node (its CRC id number).</summary>
		long Id { get; }
	}

	/// <summary>An element that gives its members by their path, creating one where asked to.</summary>
	public interface IVisualElemMemberProvider
	{
		/// <summary>The member at the path; with bCreate a missing one is made with the default value, else null.</summary>
		IVisualElemMember GetVisualElemMember(string stMemberId, bool bCreate, object defaultValue);

		/// <summary>The member of the type node with that CRC id number; with bCreate a missing one is made (at the
		/// path, where one is given) with the default value, else null.</summary>
		IVisualElemMember GetVisualElemMember(long lCRCIdNumber, string stMemberId, bool bCreate, object defaultValue);
	}

	/// <summary>A visual element of the newer interface level, whose nested elements are counted as its own.</summary>
	public interface IVisualElem6 : IVisualElem5
	{
		/// <summary>The element's number in the visualisation, by which hotkeys name it.</summary>
		int Id { get; set; }

		/// <summary>The element's editing state in the editor (carried over to the modifiable object's element).</summary>
		IVisualElemEditState EditState { get; set; }

		/// <summary>The type node of the element's description that the property node (of the element's property tree) shows, or null.</summary>
		ITypeNode GetTypeNodeByObject(object node);
	}

	/// <summary>The visualisations a frame element shows, by their names.</summary>
	public interface IVisualFrameInfo
	{
		string[] ContainedVisualizations { get; set; }
	}
}
