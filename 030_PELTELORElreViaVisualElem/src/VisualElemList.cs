namespace PELTELOR.ElreVia.VisualElem
{
  using System;
  using System.Collections;
  using PELTELOR.ElreVia.Core.Components;
  using PELTELOR.ElreVia.Core.Objects;

  /// <summary>
  /// Written from its callers (the visual object creates it by this TypeGuid through its
  /// environment and stores and clones it as its elements; the code generation, the checks and the
  /// editor read it): the top-level elements of one visualisation in their order, with the
  /// visualisation's background.
  /// </summary>
  [TypeGuid("{F285C9A3-7019-446b-B98C-CCEC3A0AF8FA}")]
  [StorageVersion("3.3.0.0")]
  public class VisualElemList : GenericObject2, IVisualElemList3, IVisualElemList5
  {
    [DefaultSerialization("Elements")]
    [StorageVersion("3.3.0.0")]
    [DefaultDuplication(DuplicationMethod.NoCopy)]
    private ArrayList _elements = new ArrayList();

    [DefaultSerialization("Background")]
    [StorageVersion("3.3.0.0")]
    [DefaultDuplication(DuplicationMethod.Clone)]
    private BackgroundSettings _background = new BackgroundSettings();

    public int Count
    {
      get { return _elements.Count; }
    }

    public IVisualElem this[int iIndex]
    {
      get { return (IVisualElem)_elements[iIndex]; }
      set { _elements[iIndex] = value; }
    }

    public IVisualElem GetVisualElem(int iIndex)
    {
      return this[iIndex];
    }

    /// <summary>The elements are to be painted anew after a change (such as of a nested symbol).</summary>
    public void Update(VisualUpdateFlags flags)
    {
      foreach (IVisualElem elem in _elements)
        elem.Repaint = true;
    }

    public bool Remove(IVisualElem elem)
    {
      int iIndex = _elements.IndexOf(elem);
      if (iIndex < 0)
        return false;
      _elements.RemoveAt(iIndex);
      return true;
    }

    public void Add(IVisualElem elem)
    {
      if (elem == null)
        throw new ArgumentNullException("elem");
      _elements.Add(elem);
    }

    public IBackgroundSettings Background
    {
      get { return _background; }
    }

    public IEnumerator GetEnumerator()
    {
      return _elements.GetEnumerator();
    }

    /// <summary>A copy holds copies of the elements (where an element can be copied) and of the background.</summary>
    public override object Clone()
    {
      VisualElemList clone = (VisualElemList)base.Clone();
      clone._elements = new ArrayList();
      foreach (IVisualElem elem in _elements)
      {
        ICloneable cloneable = elem as ICloneable;
        clone._elements.Add(cloneable != null ? cloneable.Clone() : elem);
      }
      return clone;
    }

    public void OffsetSelection(int xOff, int yOff)
    {
      foreach (IVisualElem elem in SelectedElements)
        elem.Offset(xOff, yOff);
    }

    public int FindElement(IVisualElem elem)
    {
      return _elements.IndexOf(elem);
    }

    /// <summary>The elements painted last lie on top, so the search runs from the end.</summary>
    public int FindElement(int x, int y)
    {
      for (int i = _elements.Count - 1; i >= 0; i--)
      {
        System.Drawing.Rectangle rect = System.Drawing.Rectangle.Empty;
        this[i].GetRect(ref rect, true, true);
        if (rect.Contains(x, y))
          return i;
      }
      return -1;
    }

    public int SelectionCount
    {
      get { return SelectedElements.Length; }
    }

    public void Insert(int iIndex, IVisualElem elem)
    {
      if (elem == null)
        throw new ArgumentNullException("elem");
      _elements.Insert(iIndex, elem);
    }

    public IVisualElem[] SelectedElements
    {
      get
      {
        System.Collections.Generic.List<IVisualElem> selected = new System.Collections.Generic.List<IVisualElem>();
        System.Collections.Generic.List<IVisualElem> nested = new System.Collections.Generic.List<IVisualElem>();
        foreach (IVisualElem elem in _elements)
        {
          if (elem.Selected)
            selected.Add(elem);
          CollectSelectedNested(elem, nested);
        }
        selected.AddRange(nested);
        return selected.ToArray();
      }
    }

    private static void CollectSelectedNested(IVisualElem elem, System.Collections.Generic.List<IVisualElem> selected)
    {
      IVisualElem5 elem5 = elem as IVisualElem5;
      if (elem5 == null || elem5.NestedElements == null)
        return;
      foreach (IVisualElem nested in elem5.NestedElements)
      {
        if (nested.Selected)
          selected.Add(nested);
        CollectSelectedNested(nested, selected);
      }
    }

    public void SelectAll(bool bSelect)
    {
      foreach (IVisualElem elem in _elements)
      {
        elem.Selected = bSelect;
        if (!bSelect)
          DeselectNested(elem);
      }
    }

    private static void DeselectNested(IVisualElem elem)
    {
      IVisualElem5 elem5 = elem as IVisualElem5;
      if (elem5 == null || elem5.NestedElements == null)
        return;
      foreach (IVisualElem nested in elem5.NestedElements)
      {
        nested.Selected = false;
        DeselectNested(nested);
      }
    }

    /// <summary>Frames each selected element (nested ones too) with a dotted rectangle.</summary>
    public void PaintSelection(System.Drawing.Graphics grfx)
    {
      using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black))
      {
        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
        foreach (IVisualElem elem in SelectedElements)
        {
          System.Drawing.Rectangle rect = System.Drawing.Rectangle.Empty;
          elem.GetRect(ref rect, true, true);
          grfx.DrawRectangle(pen, rect);
        }
      }
    }

    public bool Select(System.Windows.Forms.Control editor, int x, int y, bool bShift, bool bControl)
    {
      int iIndex = FindElement(x, y);
      if (iIndex < 0)
      {
        if (!bShift && !bControl)
          SelectAll(false);
        return false;
      }
      IVisualElem elem = this[iIndex];
      if (bControl)
        elem.Selected = !elem.Selected;
      else if (bShift)
        elem.Selected = true;
      else if (!elem.Selected)
      {
        SelectAll(false);
        elem.Selected = true;
      }
      return elem.Selected;
    }

    /// <summary>Asks the selected elements from the top whose edit handler takes the click as one on a modify point.</summary>
    public int FindToModify(int x, int y)
    {
      for (int i = _elements.Count - 1; i >= 0; i--)
      {
        VisualEditActions.IVisualElemEditHandler handler = this[i] as VisualEditActions.IVisualElemEditHandler;
        if (this[i].Selected && handler != null && handler.IsClickedToModify(x, y))
          return i;
      }
      return -1;
    }

    /// <summary>A selected element at the point that shows a text is edited in place.</summary>
    public int FindToEdit(int x, int y, out System.Drawing.Rectangle rect)
    {
      rect = System.Drawing.Rectangle.Empty;
      int iIndex = FindElement(x, y);
      IVisualElem8 elem8 = (iIndex >= 0) ? this[iIndex] as IVisualElem8 : null;
      if (elem8 == null || !elem8.Selected || !elem8.SupportsText())
        return -1;
      elem8.GetRect(ref rect, true, true);
      return iIndex;
    }

    public IVisualElem GetVisualElemToModify(int iIndex)
    {
      return this[iIndex];
    }

    public void SelectRect(ref System.Drawing.Rectangle rect, bool bShift)
    {
      System.Drawing.Rectangle rcSelect = System.Drawing.Rectangle.FromLTRB(Math.Min(rect.Left, rect.Right), Math.Min(rect.Top, rect.Bottom), Math.Max(rect.Left, rect.Right), Math.Max(rect.Top, rect.Bottom));
      if (!bShift)
        SelectAll(false);
      foreach (IVisualElem elem in _elements)
      {
        System.Drawing.Rectangle rcElem = System.Drawing.Rectangle.Empty;
        elem.GetRect(ref rcElem, true, true);
        if (rcSelect.Contains(rcElem))
          elem.Selected = true;
      }
    }

    public void GetSelectionRect(ref System.Drawing.Rectangle rect)
    {
      rect = System.Drawing.Rectangle.Empty;
      foreach (IVisualElem elem in SelectedElements)
      {
        System.Drawing.Rectangle rcElem = System.Drawing.Rectangle.Empty;
        elem.GetRect(ref rcElem, true, true);
        rect = rect.IsEmpty ? rcElem : System.Drawing.Rectangle.Union(rect, rcElem);
      }
    }

    /// <summary>The edit handler's cursor of the topmost element at the point; over a selected element without one the
    /// move cursor (a drag moves the selection); else none.</summary>
    public System.Windows.Forms.Cursor GetCursor(int x, int y, ref CursorState state)
    {
      int iIndex = FindElement(x, y);
      if (iIndex < 0)
        return null;
      VisualEditActions.IVisualElemEditHandler handler = this[iIndex] as VisualEditActions.IVisualElemEditHandler;
      if (handler != null)
        return handler.GetCursor(x, y, ref state);
      return this[iIndex].Selected ? System.Windows.Forms.Cursors.SizeAll : null;
    }

    public bool IsToUpdate(VisualUpdateFlags flags)
    {
      foreach (IVisualElem elem in _elements)
      {
        IVisualElem2 elem2 = elem as IVisualElem2;
        if (elem2 != null && elem2.IsToUpdate(flags))
          return true;
      }
      return false;
    }

    public int FindToModifyId(int x, int y)
    {
      return IdAt(FindToModify(x, y));
    }

    public int FindToEditId(int x, int y, out System.Drawing.Rectangle rect)
    {
      return IdAt(FindToEdit(x, y, out rect));
    }

    public int FindElementId(int x, int y)
    {
      return IdAt(FindElement(x, y));
    }

    /// <summary>The Id of the element at the index; -1 for none or for an element without an Id.</summary>
    private int IdAt(int iIndex)
    {
      IVisualElem6 elem6 = (iIndex >= 0) ? this[iIndex] as IVisualElem6 : null;
      return (elem6 != null) ? elem6.Id : -1;
    }
  }
}
