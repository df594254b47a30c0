/*
 * Connects the editor's visual elements to external target providers, finds elements by GUID,
 * numeric id or list position, moves keyboard selection, and feeds the property view and toolbox.
 * Reading PropertyRootNodes collects the root nodes of the selected elements, narrows their
 * categories and stores the selected GUIDs in _lastPropertyViewSelectedIds. OnPropertiesChanged
 * later maps those GUIDs back to elements and pairs the i-th element with the i-th changed node
 * and value. It applies each change, gathers undo actions and then clears the stored ids. Edits
 * made in the element table go through OnElementListValueChanged, which runs move or resize
 * actions and bundles them into one undo step. Toolbox items are rebuilt from the availability
 * tables that AssignAvailableTargetProviders empties.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.LanguageModelUtilities;

using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualElem;

using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.ToolBox;

using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.ObjectManagerUtilities;

using Point = System.Drawing.Point;
namespace PELTELOR.ElreVia.VisualEditor
{
  public partial class VisualEditor : UserControl, IVisualEditor3, IVisualEditor2, IVisualEditor, IEditorView, IView, IEditor,
    IPropertyViewModelProvider4, IPropertyViewModelProvider3, IPropertyViewModelProvider2, IPropertyViewModelProvider,
    IHasOnlineMode2, IHasOnlineMode, IHasTagToolBoxItems, IHasToolBoxItems2, IHasToolBoxItems,
    IGenericInterfaceExtensionProvider, IKeyHandlingView, IVisualElemListProvider,
    IHasAssociatedOnlineHelpTopic2, IHasAssociatedOnlineHelpTopic, INotifyOnVisibilityChanged
  {

    #region AvailableTargetProvider

    /// <summary>
    /// Resets all target state, then scans the providers. A hotkeys provider is stored. A
    /// constraints provider is stored before TargetConstraints is read, its constraints are
    /// appended, the toolbox is invalidated and every element in the flattened list refreshes its
    /// external target properties. With several constraints providers, each one triggers a refresh
    /// and adds its constraints, and the last one stays in _targetConstraintsProvider.
    /// </summary>
    internal void AssignAvailableTargetProviders(IAvailableTargetProvider[] providers)
    {
      // Starts from null so that _targetConstraints stays null, not an empty array, when no
      // provider supplies constraints.
      _targetConstraints = null;
      _htAvailableTargetVisualElements.Clear();                // empty the hash table
      _htAdditionalAvailableTargetVisualElements.Clear();      // empty the hash table
      _htNotAvailableTargetVisualElements.Clear();             // empty the hash table
      _htInverseAvailableTargetVisualElements.Clear();         // empty the hash table
      bool hasTargetConstraintProvider = false;
      List<IVisualElemTargetConstraint> constraints = new List<IVisualElemTargetConstraint>();
      foreach (IAvailableTargetProvider provider in providers)
      {
          if (provider is IAvailableHotkeysProvider)
          {
              _hotkeysProvider = (IAvailableHotkeysProvider)provider;
          }
          else if (provider is IAvailableTargetConstraintsProvider)
          {
              _targetConstraintsProvider = (IAvailableTargetConstraintsProvider)provider;
              constraints.AddRange(TargetConstraints);
              InvalidateToolBox();
              IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
              flatList.Initialize(CurrentVisualElemList);
              foreach (IVisualElem elem in flatList)
              {
                  elem.Update(VisualUpdateFlags.ExternTargetProps);
              }
              hasTargetConstraintProvider = true;
          }
      }
      // With no constraints provider, the elements are still refreshed once, so they match the now
      // empty constraint state.
      if (!hasTargetConstraintProvider)
      {
          IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
          flatList.Initialize(CurrentVisualElemList);
          foreach (IVisualElem elem in flatList)
          {
              elem.Update(VisualUpdateFlags.ExternTargetProps);
          }
      }
      // Only a non-empty collection becomes an array, so the offline renderer receives either real
      // constraints or null.
      if (constraints.Count > 0)
        _targetConstraints = constraints.ToArray();
      _offlineRenderer.TargetConstraints = _targetConstraints;
      // The cached editor context field is reset last, after the new hotkeys provider and
      // constraints are in place.
      _editorCtx = null;
    }

    internal IAvailableHotkeysProvider HotkeysProvider
    {
        get
        {
            return _hotkeysProvider;
        }
    }

    #endregion

    #region StateFlags

    /// <summary>
    /// Does nothing when the object or its element list is null; otherwise passes every element of
    /// the flattened list to AssignToElementForReading.
    /// </summary>
    internal void AssignToElementsForReading(IVisualObject vo)
    {
      if( vo != null && vo.VisualElemList != null )
      {
        IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
        flatList.Initialize(vo.VisualElemList);
        foreach( IVisualElem elem in flatList)
          AssignToElementForReading(elem);
      }
    }

    /// <summary>
    /// Elements implementing IVisualElem12 get only the editor context. Other elements get the
    /// constraints (when IVisualElem8 and constraints exist) and the hotkeys provider and
    /// configuration (when IVisualElem7) one at a time.
    /// </summary>
    private void AssignToElementForReading(IVisualElem elem)
    {
      IVisualElem12 v12 = elem as IVisualElem12;
      if( v12 != null )
        v12.SetEditorContext(EditorContext);
      else
      {
        if (_targetConstraints != null && elem is IVisualElem8)
          ((IVisualElem8)elem).SetTargetConstraints(_targetConstraints);
        IVisualElem7 vElem7 = elem as IVisualElem7;
        if (vElem7 != null)
        {
          vElem7.SetHotkeysInformation(_hotkeysProvider, CurrentHotkeysConfiguration);
        }
      }
    }

    /// <summary>
    /// Null when the current visual object does not implement IVisualObject4.
    /// </summary>
    internal IHotkeysConfiguration CurrentHotkeysConfiguration
    {
      get
      {
        IVisualObject4 visualObject4 = CurrentVisualObject as IVisualObject4;
        return visualObject4 == null ? null : visualObject4.Hotkeys;
      }
    }

    /// <summary>
    /// Raises HotkeysReload with empty arguments, and only when a handler is attached.
    /// </summary>
    internal void RaiseHotkeysReload()
    {
      if (HotkeysReload != null)
        HotkeysReload(this, System.EventArgs.Empty);
    }
    #endregion

    #region FindElement

    /// <summary>
    /// Linear search over the flattened list; returns the first element with that GUID, or null.
    /// </summary>
    private IVisualElem FindElementByIdentification(Guid gdIdent)
    {
      IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
      flatList.Initialize(CurrentVisualElemList);

      foreach (IVisualElem elem in flatList)
      {
        if (elem.Identification == gdIdent)
        {
          return elem;
        }
      }
      return null;
    }
    
    /// <summary>
    /// Returns only the element to select; the element that holds the id is discarded.
    /// </summary>
    internal IVisualElem FindElementById(int iId)
    {
      IVisualElem tmp1 = null;
      IVisualElem tmp2 = null;
      FindElementById(iId, out tmp1, out tmp2);
      return tmp1;
    }

    /// <summary>
    /// An element's own Id is checked before the sub-elements of an IVisualElem8. A top-level match
    /// returns that element in both outputs. A sub-element match returns the owner as the element
    /// to select and the sub-element as the one holding the position. For example, a table with Id
    /// 5 and a cell with Id 12 gives table and cell for 12. With no match, both outputs are null
    /// and the result is false.
    /// </summary>
    internal bool FindElementById(int iId, out IVisualElem visualElemToSelect, out IVisualElem visualElemContainingPosition)
    {
      IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
      flatList.Initialize(CurrentVisualElemList);

      foreach (IVisualElem elem in flatList)
      {
        IVisualElem6 elem6 = elem as IVisualElem6;
        if (elem6 != null && elem6.Id == iId)
        {
          visualElemToSelect = elem6;
          visualElemContainingPosition = elem6;
          return true;
        }
        IVisualElem8 elem8 = elem as IVisualElem8;
        if (elem8 != null)
        {
          foreach (object obj in elem8.GetSubElements())
          {
            elem6 = obj as IVisualElem6;
            if (elem6 != null && elem6.Id == iId)
            {
              visualElemToSelect = elem;
              visualElemContainingPosition = elem6;
              return true;
            }
          }
        }
      }

      visualElemToSelect = null;
      visualElemContainingPosition = null;
      return false;
    }

    /// <summary>
    /// Compares by reference over the flattened list and returns the element's Id only if it
    /// implements IVisualElem6. A match without that interface keeps scanning and ends at -1.
    /// </summary>
    public int FindElementId(IVisualElem elem)
    {
      IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
      flatList.Initialize(CurrentVisualElemList);

      // Never reassigned; it is the not-found result.
      int iIndex = -1;
      foreach (IVisualElem elemNext in flatList)
      {
        if (elem == elemNext)
        {
          IVisualElem6 elem6 = elem as IVisualElem6;
          if (elem6 != null)
            return elem6.Id;
        }
      }
      return iIndex;
    }

    /// <summary>
    /// Unlike FindElementId, this searches only the top-level list by reference, so nested elements
    /// give -1.
    /// </summary>
    public int FindElementIndex(IVisualElem elem)
    {
      IVisualElemList elemList = CurrentVisualElemList;
      for (int i = 0; i < elemList.Count; i++)
      {
        if (elem == elemList.GetVisualElem(i))
          return i;
      }
      return -1;
    }

    #endregion

    #region Selection handling

    /// <summary>
    /// Every element is deselected first, even when nothing is selected afterwards. Selection
    /// markers -1 and -2 pick index Count-1 when bBackward and index 0 otherwise. An empty list
    /// returns -1 with nothing selected.
    /// </summary>
    private int SelectNextElement(IVisualElemList elemList, int nSel, bool bBackward)
    {
      // all elements will be unselected, exactly one will be selected
      elemList.SelectAll(false);

      // if no element is selected, select the last ( or the first, if bBackward ) element
      if (nSel == -1 || nSel == -2)
      {
        int iToSelect = -1;
        if (bBackward)
        {
          if (elemList.Count > 0)
            iToSelect = elemList.Count - 1;
        }
        else
        {
          if (elemList.Count > 0)
            iToSelect = 0;
        }
        if (iToSelect > -1)
          elemList.GetVisualElem(iToSelect).Selected = true;
        return iToSelect;
      }
      else return SelectNextElementByIndex(elemList, nSel, bBackward);
    }

    /// <summary>
    /// Moves the index with wraparound. Backward, an index that is 0 or less, or past the end,
    /// jumps to Count-1; otherwise it decreases by one. Forward, an index at Count-1 or beyond
    /// jumps to 0; otherwise it increases by one. With Count 4, forward from 3 gives 0 and backward
    /// from 0 gives 3.
    /// </summary>
    private int SelectNextElementByIndex(IVisualElemList elemList, int nOwnNumber, bool bBackward)
    {
      int iOwnNumber = 0;

      // exactly one elem will be selected, Id nSel specifies the id of this elem
      int iToSelect = -1;
      if (bBackward)
      {
        // now we look for it's predecessor: is there another elem, with num = nSel-1 ?
        iOwnNumber = nOwnNumber;
        if ((iOwnNumber > elemList.Count - 1) || (iOwnNumber <= 0))
          iOwnNumber = elemList.Count - 1;
        else
          iOwnNumber--;
        iToSelect = iOwnNumber;

        elemList.GetVisualElem(iToSelect).Selected = true;
      }
      else
      {
        // now we look for it's successor: is there another elem, with num = nSel+1 ?
        iOwnNumber = nOwnNumber;
        if (iOwnNumber >= elemList.Count - 1)
          iOwnNumber = 0;
        else
          iOwnNumber++;
        iToSelect = iOwnNumber;

        elemList.GetVisualElem(iToSelect).Selected = true;
      }

      // if the elem found is the elem which already was selected, we return -1
      if (iOwnNumber == nOwnNumber)
      {
        return -1;
      }

      // there is an elem another than the elem already selected, so select it!
      elemList.GetVisualElem(iToSelect).Selected = true;
      return iToSelect;
    }

    // the editor has at least one selected elem, which is not in online mode
    private bool HasSelectedElements()
    {
      // Online mode always counts as having no selection.
      if (IsOnline())
        return false;
      return (CurrentVisualElemList.SelectedElements.Length > 0);
    }

    #endregion


    #region Standard state handlers

    public System.Drawing.Icon SmallIcon
    {
      get { return Icons.VisuIconSmall; }
    }

    /// <summary>
    /// Gets the docking positions of the view; DockingPosition.Document,
    /// i.e. will be activated on double click or gets Focus.
    /// </summary>
    public DockingPosition PossibleDockingPositions
    {
      get
      {
        return DockingPosition.Document;
      }
    }

    /// <summary>
    /// Gibt die TypeGuid dieser Klasse wieder.
    /// </summary>
    public static Guid TypeGuid
    {
      // Reads the first TypeGuidAttribute declared directly on VisualEditor; indexing [0] throws
      // IndexOutOfRangeException if the attribute is absent.
      get { return ((TypeGuidAttribute[])typeof(VisualEditor).GetCustomAttributes(typeof(TypeGuidAttribute), false))[0].Guid; }
    }

    /// <summary>
    /// The components container and the zoom control are disposed only on explicit disposal; the
    /// finalizer path goes straight to the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null) components.Dispose();
        _zoomControl.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// AllowDrop must be set for the three drag handlers wired here to receive drag events.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(VisualEditor));
      this.SuspendLayout();
      // 
      // VisualEditor
      // 
      this.AllowDrop = true;
      resources.ApplyResources(this, "$this");
      this.Name = "VisualEditor";
      this.DragDrop += new System.Windows.Forms.DragEventHandler(OnDragDrop);
      this.DragEnter += new System.Windows.Forms.DragEventHandler(OnDragEnter);
      this.DragOver += new System.Windows.Forms.DragEventHandler(OnDragOver);
      this.ResumeLayout(false);
    }

    #endregion

    #region IHasPropertyViewProvider Members

    /// <summary>
    /// Always null; the property view reads PropertyRootNodes instead.
    /// </summary>
    public IPropertyNode GetPropertyRootNode()
    {
      return null;
    }

    /// <summary>
    /// Name of the first selected top-level element, or an empty string when none is selected.
    /// </summary>
    public string ProviderName
    {
      get
      {
        for (int i = 0; i < CurrentVisualElemList.Count; i++)
        {
          if (CurrentVisualElemList[i].Selected)
            return CurrentVisualElemList[i].ElementName;
        }
        return "";
      }
    }

    /// <summary>
    /// Starts at the given node itself and walks up through its parents; returns the first
    /// non-empty category, or an empty string.
    /// </summary>
    private string FindParentCategory(IPropertyViewNode parentNode)
    {
      while (parentNode != null)
      {
        if (!string.IsNullOrEmpty(parentNode.Item.Category))
          return parentNode.Item.Category;
        parentNode = parentNode.ParentNode;
      }
      return string.Empty;
    }

    /// <summary>
    /// A node counts as the input configuration root if it is named "Inputs" or its tag is the
    /// string "InputConfigurationRoot".
    /// </summary>
    private bool IsInputConfigurationRootNode(IPropertyViewNode node)
    {
      System.Diagnostics.Debug.Assert(node != null);
      return node.Item.Name == "Inputs"
          || node.Item.Tag is string && (string)node.Item.Tag == "InputConfigurationRoot";
    }

    /// <summary>
    /// Recursively narrows each child's pipe-separated category list to the parts found in the
    /// nearest ancestor category. It writes the result back into the child's Item.Category and adds
    /// each surviving part once to categories. Parent "Position|Text" and child "Text|Colors" leave
    /// the child with "Text". The match is a substring test, so parent "Colors" also keeps child
    /// part "Color".
    /// </summary>
    private void FilterChildCategories(IPropertyViewNode2 parentNode, List<string> categories)
    {
      if (parentNode == null)
        return;

      for (int j = 0; j < parentNode.ChildCount; j++)
      {
        IPropertyViewNode childNode = parentNode.GetChild(j);

        string strCategory = childNode.Item.Category;
        string strPNCategory = FindParentCategory(parentNode);
        // The forced "Input" depends on what the shared list already holds, so the result can vary
        // with sibling order and with earlier selected elements.
        if (IsInputConfigurationRootNode(childNode))
        {
          if (!categories.Contains(SpecialVisuElemCategories.DefaultCategory))
            strPNCategory = "Input";
        }

        // A child with no category, or with no ancestor category, keeps its category unchanged.
        if (parentNode != null && !String.IsNullOrEmpty(strPNCategory) && !String.IsNullOrEmpty(strCategory))
        {
          string[] saCat = strCategory.Split('|');
          List<string> lstCat = new List<string>();
          foreach (string strCat in saCat)
          {
            if (strPNCategory.Contains(strCat)) lstCat.Add(strCat);
          }
          if (lstCat.Count > 0)
          {
            strCategory = lstCat[0];
            for (int k = 1; k < lstCat.Count; k++)
            {
              strCategory += "|" + lstCat[k];
            }
            // Columns category must be always added
            if (!lstCat.Contains(SpecialVisuElemCategories.ColumnsCategory) && strPNCategory.Contains(SpecialVisuElemCategories.ColumnsCategory))
            {
              strCategory += "|" + SpecialVisuElemCategories.ColumnsCategory;
            }
          }
          // Empty categories should be hidden
          else
          {
            strCategory = "";
          }
        }

        if (!string.IsNullOrEmpty(strCategory))
        {
          foreach (string s in strCategory.Split('|'))
          {
            if (!categories.Contains(s))
              categories.Add(s);
          }
        }

        // The filtered value overwrites the node's category in place, so the node returned by the
        // element is changed.
        childNode.Item.Category = strCategory;

        // A child that is not an IPropertyViewNode2 becomes null here and ends that branch at the
        // guard.
        FilterChildCategories(childNode as IPropertyViewNode2, categories);
      }
    }


    /// <summary>
    /// Clears the collected categories, then filters and collects the root node of each selected
    /// element. The result is an empty array when no element list or primary project exists. The
    /// GUIDs are stored in the same order as the nodes, which OnPropertiesChanged relies on to pair
    /// nodes with elements.
    /// </summary>
    public IPropertyViewNode[] PropertyRootNodes
    {
      get
      {
        ArrayList arrNodes = new ArrayList();
        List<Guid> selectedIds = new List<Guid>();

        _lstCategories.Clear();
        if (CurrentVisualElemList != null && APEnvironment.Engine.Projects.PrimaryProject != null)
        {
          //Query all selected IVisualElements
          foreach (IVisualElem elem in CurrentVisualElemList.SelectedElements)
          {
            IPropertyViewNode childNode = (IPropertyViewNode)elem.GetPropertyRootNode();
            FilterChildCategories((IPropertyViewNode2)childNode, _lstCategories);

            arrNodes.Add(childNode);
            selectedIds.Add(elem.Identification);
          }
        }

        // return the Root-PropertyNodes as an arraylist
        IPropertyViewNode[] nodes = new IPropertyViewNode[arrNodes.Count];
        arrNodes.CopyTo(nodes);
        // Overwritten on every read; an empty selection stores an empty array, which
        // GetPropertiesChangedSelection treats the same as no stored ids.
        _lastPropertyViewSelectedIds = selectedIds.ToArray();
        return nodes;

      }
    }

    public IPropertyViewComparer PropertyComparer
    {
      get { return null; }
    }

    public IPropertyViewFilter PropertyFilter
    {
      get { return null; }
    }

    public event PropertyViewModelEventHandler ChangedProperties;

    /// <summary>
    /// Raises ChangedProperties only when a handler is attached.
    /// </summary>
    private void PropertiesChanged(PropertyViewModelEventArgs e)
    {
      if (ChangedProperties != null)
        ChangedProperties(this, e);
    }
    #endregion

    #region IExpertPropertyData Members

    /// <summary>
    /// False whenever the OEM customization has any "ExpertMode" value for "VisualEditor", whatever
    /// that value is; true otherwise.
    /// </summary>
    public bool ShowExpert
    {
      get
      {
        if (APEnvironment.Engine.OEMCustomization.HasValue("VisualEditor", "ExpertMode"))
          return false;
        else
          return true;
      }
    }

    /// <summary>
    /// Kept in OptionHelper rather than on this instance.
    /// </summary>
    public string CategoryFilter
    {
      get
      {
        return OptionHelper.PropertyViewCategoryFilter;
      }
      set
      {
        OptionHelper.PropertyViewCategoryFilter = value;
      }
    }
    #endregion

    /// <summary>
    /// Non-empty only if the last PropertyRootNodes read collected the default category.
    /// </summary>
    public string DefaultCategory
    {
      get
      {
        if (_lstCategories != null && _lstCategories.Contains(SpecialVisuElemCategories.DefaultCategory))
          return SpecialVisuElemCategories.DefaultCategory;
        return "";
      }
      
    }

    /// <summary>
    /// Uses the value's text, or the text of its InputAction for input action data, and looks for
    /// the "currentclientid" token in lowercase. When the token is present, it finds the
    /// application that owns this editor's object and asks for the client manager library there,
    /// passing Guid.Empty if no owning application exists. A null value throws at ToString.
    /// </summary>
    private void AddVisuGlobalClientManagerLibraryIfNecessary(object oValue)
    {
      string strProperty = oValue.ToString();
      if (oValue is IInputActionData)
        strProperty = ((IInputActionData)oValue).InputAction.ToString();
      ITokenBasedReplacer iTokArg = APEnvironment.CreateTokenBasedReplacer();
      if (iTokArg != null && iTokArg.ContainsTokenInString(strProperty.ToLowerInvariant(), "currentclientid"))
      {
        IMetaObjectStub applicationObjectStub = APEnvironment.ObjectMgrUtilities.FindOwningObject(_metaObject.ProjectHandle, _metaObject.ObjectGuid, typeof(IApplicationObject));
        Guid guidAppParent = Guid.Empty;
        if (applicationObjectStub != null)
          guidAppParent = applicationObjectStub.ObjectGuid;
        LibraryUtility.TryToInsertVisuGlobalClientManagerLibrary(_metaObject.ProjectHandle, guidAppParent);
      }
    }

    /// <summary>
    /// Applies one table edit to every selected element. X and Y compute a delta from each
    /// element's own rectangle, so all selected elements end at the same absolute coordinate: X 10
    /// edited to 25 gives delta 15. Width and Height apply only to rectangle-type elements. Edits
    /// to the ElementId column need exactly one selected element. Action slots for elements that
    /// get no action stay null.
    /// </summary>
    internal void OnElementListValueChanged(System.EventArgs e)
    {
      TreeTableModelEventArgs treeTableArgs = e as TreeTableModelEventArgs;
      IVisualElemListNode eventTarget = treeTableArgs.Child as IVisualElemListNode;

      IVisualElem[] selections = CurrentVisualElemList.SelectedElements;
      
      if (selections.Length == 0) return;
      if (treeTableArgs.ChildIndex == SpecialVisuElemTableColumns.ElementId && selections.Length != 1) return;
      
      int indexNum = 0;
      IUndoableAction[] actions = new IUndoableAction[selections.Length];
      
      foreach (IVisualElem17 elem in selections)
      {
        Rectangle rectPrev = System.Drawing.Rectangle.Empty;
        elem.GetRect( ref rectPrev, false, true, true );
        switch (treeTableArgs.ChildIndex)
        {
          case SpecialVisuElemTableColumns.X:
          case SpecialVisuElemTableColumns.Y:
              int iDeltaX = 0;
              int iDeltaY = 0;
              if (treeTableArgs.ChildIndex == SpecialVisuElemTableColumns.X)
              {
                iDeltaX = eventTarget.Item.Position.X - rectPrev.X;
              }
              else
              {
                iDeltaY = eventTarget.Item.Position.Y - rectPrev.Y;
              }

              if (iDeltaX != 0 || iDeltaY != 0)
              {
                MoveVisualElemAction action = new MoveVisualElemAction(this,
                  FindElementId(elem),
                  new Point(rectPrev.X, rectPrev.Y),
                  new Point(rectPrev.X + iDeltaX, rectPrev.Y + iDeltaY));
                action.Redo();
                actions[indexNum++] = action;
              }
            break;
          case SpecialVisuElemTableColumns.Width:
          case SpecialVisuElemTableColumns.Height:
            if (elem.RectangleType)
            {
              int iPointNum = 4; // rechtes unteres Eck
              // ptSetRect is the current bottom-right corner. For rectangle (10,20,30,40) it is
              // (40,60); a new width of 50 moves it to (60,60) and keeps the bottom edge.
              Point ptSetRect = new Point(rectPrev.X + rectPrev.Width, rectPrev.Y + rectPrev.Height );
              Point ptMove;
              if (treeTableArgs.ChildIndex == SpecialVisuElemTableColumns.Width)
                ptMove = new Point(rectPrev.X + eventTarget.Item.Position.Width, rectPrev.Y + rectPrev.Height );
              else
                ptMove = new Point(rectPrev.X + rectPrev.Width, rectPrev.Y + eventTarget.Item.Position.Height );
              ModifyPointVisualElemAction action = new ModifyPointVisualElemAction(this,
                FindElementId(elem),
                ptSetRect,
                ptMove,
                iPointNum,
                ptSetRect,
                ModifyPointAction.Move);
              action.Redo();
              actions[indexNum++] = action;
            }
            break;
          case SpecialVisuElemTableColumns.ElementId:
            // The edited name is sent as a change to the first child of the element's root node
            // through OnPropertiesChanged. The method then returns, skipping the undo and refresh
            // steps below.
            if (((IVisualElem6)elem).Id == eventTarget.Item.Id)
            {
              IPropertyViewNode2 rootN = (IPropertyViewNode2)elem.GetPropertyRootNode();
              IPropertyViewNode[] nodes = { rootN.GetChild(0)};
              ArrayList changedValues = new ArrayList();
              changedValues.Add(eventTarget.Item.Name);
              
              PropertyViewModelEventArgs eArgs = new PropertyViewModelEventArgs(nodes, changedValues);
              OnPropertiesChanged(null, eArgs);
              return;
            }
            break;
        }

      }

      // Create complex Undo
      PerformUndoActions(actions, false);

      // display new data in PropertyView
      UpdatePropertyView();
      this.Invalidate();
    }

    /// <summary>
    /// Acts only when the front editor view is a compound visual editor wrapping this instance.
    /// With nothing to modify, it only refreshes the property view. Otherwise each element of the
    /// stored selection gets e.Nodes[i] and e.Values[i]. An undo action is recorded only when the
    /// element reports used function-block names. Exceptions become a debug assertion, and the
    /// finally block always repaints and restores the cursor.
    /// </summary>
    private void OnPropertiesChanged(object sender, PropertyViewModelEventArgs e)
    {
      if (!(APEnvironment.Engine.Frame.EditorViewInFront is ICompoundVisualEditor))
        return;
      if (!((ICompoundVisualEditor)APEnvironment.Engine.Frame.EditorViewInFront).VisualEditor.Equals(this))
        return;

      bool bImmediateUpdate = false;
      FinishInput();
      if (GetObjectToModify() == null)
      {
        UpdatePropertyView();
        return;
      }
      try
      {
        bImmediateUpdate = e.ImmediateUpdate;

        // The wait cursor is shown only for non-immediate updates, but the finally block resets
        // the cursor to default in every case.
        if (Form.ActiveForm != null && !bImmediateUpdate)
          Form.ActiveForm.Cursor = Cursors.WaitCursor;

        // Save selection, as some properties force a new call to OnPropertiesChanged.
        IEnumerable<IVisualElem> lastSelection = GetPropertiesChangedSelection();

        // Create complex Undo
        List<IUndoableAction> actions = new List<IUndoableAction>();

        int count = 0;


        foreach (IVisualElem elem in lastSelection)
        {
          // Change properties only on a valid mouse drag to the property view or after the drag has been completed.
          if (_dragInfo.ObjectDrag == DragType.NOTDRAGGING || _dragInfo.ObjectDrag == DragType.START)
          {
            System.Diagnostics.Debug.Assert(count < e.Nodes.Length && count < e.Values.Count, "The node and value count must be the same as the selection count");
            // Set properties
            IPropertyViewNode[] nodes = new IPropertyViewNode[1];
            nodes[0] = e.Nodes[count];

            ArrayList changedValues = new ArrayList();
            changedValues.Add(e.Values[count]);

            // visit visual Elements with data
            foreach (object oValue in changedValues)
              AddVisuGlobalClientManagerLibraryIfNecessary(oValue);

            ArrayList arrUsedFuncBlockNames = elem.PropertiesChanged(nodes, changedValues);
            elem.UpdateChanges();

            if (arrUsedFuncBlockNames != null && arrUsedFuncBlockNames.Count > 0)
            {
              // Create undo
              PropertiesChangedVisualElemAction action = new PropertiesChangedVisualElemAction(this,
                FindElementId(elem),
                nodes,
                arrUsedFuncBlockNames,
                changedValues,
                true);
              actions.Add(action);
            }

            //change Istance of TableElement
              if ("Table".Equals(elem.ElementName) && "VisuFbElemTable".Equals(elem.TypeName))
              {
                IVisualElem8 visElem8 = elem as IVisualElem8;
                if (visElem8 != null)
                {
                  foreach (object subelement in visElem8.GetSubElements())
                  {
                    IVisualElem6 vis6 = subelement as IVisualElem6;
                    if (vis6 != null && (-1 == vis6.Id))   // Uninitialized visu elements get new Id
                    {
                      vis6.Id = UniqueId;
                    }
                  }
                }//if
              }//if
            
          }
          // Incremented for skipped elements too, so the index stays aligned with e.Nodes and
          // e.Values.
          ++count;
        }

        // Create complex Undo
        PerformUndoActions(actions.ToArray(), false);

        // Cleared only on success; if an exception occurs earlier, the old ids remain for the next
        // change.
        _lastPropertyViewSelectedIds = null;
        
      }
      catch (Exception exp)
      {
        System.Diagnostics.Debug.Assert(false, exp.Message);
      }
      finally
      {
        if (! bImmediateUpdate)
          UpdatePropertyView();
        
        // Update the visu view to get the latest changes in it
        this.Invalidate();
        if (Form.ActiveForm != null)
          Form.ActiveForm.Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Maps each stored GUID to its element in the stored order, flattening the list again for each
    /// GUID. GUIDs no longer present are dropped, so the result can be shorter than the node array.
    /// Without stored ids it falls back to the live selection.
    /// </summary>
    private IEnumerable<IVisualElem> GetPropertiesChangedSelection()
    {
      if (CurrentVisualElemList == null)
      {
        return new IVisualElem[0];
      }
      if (_lastPropertyViewSelectedIds != null && _lastPropertyViewSelectedIds.Length > 0)
      {
        List<IVisualElem> result = new List<IVisualElem>();
        foreach (Guid selectedId in _lastPropertyViewSelectedIds)
        {
          IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
          flatList.Initialize(CurrentVisualElemList);
          foreach (IVisualElem elem in flatList)
          {
            if (elem.Identification == selectedId)
            {
              result.Add(elem);
              break;
            }
          }
        }
        return result;
      }
      return CurrentVisualElemList.SelectedElements;
    }

    internal ScaledElementPropertiesCache ScaledElementProperties
    {
      get { return _offlineRenderer.ScaledElementPropertiesCache; }
    }

    /// <summary>
    /// Rebuilds the property view model when a view is attached, then always raises the list update
    /// for the grid view.
    /// </summary>
    internal void UpdatePropertyView()
    {
      if (_propertyView != null)
      {
        _propertyView.UpdateModel();
      }
      // update "old" GridView
      RaiseVisualElemListUpdate();
    }

    private void EndPropertyViewEdit(bool bCancelEdit)
    {
      // close an ongoing Edit in the current PropertyView
      if (_propertyView != null && _propertyView is IPropertyViewEx3 )
        ((IPropertyViewEx3)_propertyView).SetEditPositionOffset(null, 0, 0, bCancelEdit);
    }

    #region Handle DataObjects
    /// <summary>
    /// Null when there is no data or _toolBoxItems has not yet been filled by reading ToolBoxItems.
    /// </summary>
    private IToolBoxItem ToolBoxItemFromDataObject(IDataObject dataObject)
    {
      if (dataObject != null && _toolBoxItems != null)
      {
        return _toolBoxItems.ItemFromDataObject(dataObject);
      }
      return null;
    }

    private string StringFromDataObject(IDataObject dataObject)
    {
      string result = null;
      // Only data carrying the "AP_EditorSelectionData" format is accepted; its string payload is
      // then read.
      if (dataObject != null && dataObject.GetDataPresent("AP_EditorSelectionData"))
      {
        result = (string)dataObject.GetData(typeof(string));
      }
      return result;
    }

    // if no elem is explicitely selected but the mouse is over an IDnD-capable selectable elem 
    // then select this elem and open the PropertyView to be able to edit its data
    private void SelectElementDuringDrag(DragEventArgs dragEventArgs)
    {
      // Runs only for editor selection data. The drop point goes from screen to client to canvas
      // coordinates and is hit-tested in the top-level list. Over an element that supports drag
      // and drop, that element becomes the only selection, repainting only if it was not already.
      // Over an element without support, the drop is refused and the selection is kept. Over empty
      // canvas, the selection is cleared and the drop refused.
      if (!String.IsNullOrEmpty(StringFromDataObject(dragEventArgs.Data)))
      {
        Point screenPos = new Point(dragEventArgs.X, dragEventArgs.Y);
        System.Drawing.Point point = this.Control.PointToClient(screenPos);
        Point canvasPos = PointToCanvas(point);
        IVisualElemList visElList = this.CurrentVisualElemList;
        int index = visElList.FindElement(canvasPos.X, canvasPos.Y);
        if (0 <= index)
        {
          IVisualElem visualElem = visElList.GetVisualElem(index);
          if (DnD.DnDManager.Instance.SupportsDnD(visualElem))
          {
            if (!visElList[index].Selected || 1 != this.CurrentVisualElemList.SelectedElements.Length)
            {
              this.SelectAll(false);
              visElList[index].Selected = true;
              this.Invalidate();
            }
          }
          else
          {
            dragEventArgs.Effect = DragDropEffects.None;
          }
        }
        else
        {
          this.SelectAll(false);
          dragEventArgs.Effect = DragDropEffects.None;
        }
      }
    }
    #endregion

    #region Availabililty Service

    /// <summary>
    /// No-op without a toolbox view; otherwise the view reloads its items for this editor.
    /// </summary>
    public void InvalidateToolBox()
    {
      if (_toolBoxView != null)
      {
        _toolBoxView.InvalidateItems(this);
      }
    }

    /// <summary>
    /// Every read rebuilds _toolBoxItems from the four availability tables and the information
    /// service. SelectedToolBoxItem and ToolBoxItemFromDataObject depend on this cached result.
    /// </summary>
    public IToolBoxItem[] ToolBoxItems
    {
      get
      {
        _toolBoxItems = VisualObjectManager.Singleton.GetAvailableToolBoxItems(this,
                                                                                  false,
                                                                                  this._htAvailableTargetVisualElements,
                                                                                  this._htAdditionalAvailableTargetVisualElements,
                                                                                  this._htNotAvailableTargetVisualElements,
                                                                                  this._htInverseAvailableTargetVisualElements,
                                                                                  this._visualInformationService2,
                                                                                  100,
                                                                                  false);
        return this._toolBoxItems.Items;
      }
    }

    public bool HasToolBoxItems
    {
      // True only for a view implementing IToolBoxView2 that is not a tag toolbox view.
      get { return _toolBoxView is IToolBoxView2 && !(_toolBoxView is ITagToolBoxView); }
    }

    private VisualElemToolBoxItem SelectedToolBoxItem
    {
      // Null until ToolBoxItems has been read at least once.
      get
      {
        if (this._toolBoxItems != null)
        {
          return this._toolBoxItems.SelectedItem(this._toolBoxView);
        }
        return null;
      }
    }
    #endregion
  }
}
