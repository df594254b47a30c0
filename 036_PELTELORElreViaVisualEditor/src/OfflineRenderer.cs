/*
 * Renders a visualization's element list offline onto a GDI+ Graphics surface for the visual
 * editor. Paint2 draws layers in a fixed order: device image, background color, background bitmap,
 * target-size frame and grid, then the elements. Each element's paint command stream is built once
 * through the lazily created paint helper and stored in a per-element cache until an element or
 * the style changes. PaintScaled reuses Paint2 with a top-level scaled flag that it restores
 * afterwards. Initialize must run before painting, because it supplies the element list, project
 * handle and object GUID that the style lookups and the paint helper depend on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.VisualPaintCommands;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.VisualStyles;


namespace PELTELOR.ElreVia.VisualEditor
{
  /// <summary>
  /// Offline editor renderer that turns the elements of one visual object into GDI+ drawing, using
  /// a shared transformation for scaling and caches for paint commands, styles and the background
  /// color.
  /// </summary>
  [TypeGuid("{B383568C-993A-4E2E-9E63-DE47EB704BE9}")]
  [StorageVersion("3.3.0.0")]
  public class OfflineRenderer : BaseRenderer, IOfflineEditorRenderer2
  {     
        #region Constructor section.

    public OfflineRenderer() { }

    #endregion




    #region IOfflineEditorRenderer2 Members


    /// <summary>
    /// Setting new constraints clears the paint cache, styles and paint helper, because the helper
    /// is built with the old constraints and would keep producing streams for them.
    /// </summary>
    internal IVisualElemTargetConstraint[] TargetConstraints
    {
      set { _targetConstraints = value; InvalidatePaintCacheAndStyles(); }
    }

    #endregion

    #region IVisualEditorRenderer Members

    

    public override void ClearToBackground(Rectangle rect)
    {
      System.Diagnostics.Debug.Assert(false, "TODO");
    }
    public override void AddInvalidRect(Rectangle rect)
    {
      System.Diagnostics.Debug.Assert(false, "TODO");
    }

    public override void UnClipRect(Rectangle rect)
    {
      System.Diagnostics.Debug.Assert(false, "TODO");
    }

    public override void ClipRect(Rectangle rect)
    {
      System.Diagnostics.Debug.Assert(false, "TODO");
    }

    #endregion

    #region OfflinePaintCommand helpers

    /// <summary>
    /// Appends val as four little-endian bytes after padding the list to a multiple of four; for
    /// example 0x12345678 on a list of 5 bytes adds 3 zero bytes, then 78 56 34 12.
    /// </summary>
    private void WriteDWord(List<byte> cmd, uint val)
    {
      Align(cmd, 4); // secure double word align
      cmd.Add((byte)(val & 0xFF));
      cmd.Add((byte)((val & 0xFF00) >> 8));
      cmd.Add((byte)((val & 0xFF0000) >> 16));
      cmd.Add((byte)((val & 0xFF000000) >> 24));            
    }

    /// <summary>
    /// Same as WriteDWord but pads to a 2-byte boundary and writes the low byte first, so 0xABCD
    /// becomes CD AB.
    /// </summary>
    private void WriteWord(List<byte> cmd, ushort val)
    {
      Align(cmd, 2); // secure word align
      cmd.Add((byte)(val & 0xFF));
      cmd.Add((byte)((val & 0xFF00) >> 8));      
    }

    /// <summary>
    /// Adds zero bytes until the count is a multiple of alignBase; with count 6 and base 4, 6 % 4 =
    /// 2, so 2 bytes are added, while a count of 8 adds none.
    /// </summary>
    private void Align(List<byte> cmd, int alignBase)
    {
      int reqBytes = ((cmd.Count % alignBase) != 0) ? (alignBase - (cmd.Count % alignBase)) : 0;
      for (int i = 0; i < reqBytes; ++i)
        cmd.Add(0);
    }
  #endregion

    #region BaseRenderer Override

    /// <summary>
    /// An offline renderer has no surface size of its own, so it reports an empty size.
    /// </summary>
    public override Size Size
    {
      get { return Size.Empty; }
    }

    
    /// <summary>
    /// Draws the pool image with the given id at the origin, at its natural pool size, and does
    /// nothing for a null or empty id; an id the pools cannot resolve gives a zero-sized rectangle.
    /// </summary>
    public void PaintBackgroundBitmap(Graphics g, string stBitmapId)
    {
      if (stBitmapId != null && stBitmapId.Length > 0)
      {
        IVisualPaintCommandFactoryEx2 vme = APEnvironment.CreateFirstVisualPaintCommandFactory();
        IVisualPaintCommand[] cmds = new IVisualPaintCommand[1];
        Rectangle bm = new Rectangle(0, 0, 0, 0);
        bm.Size = GetImageSize(stBitmapId);

		// The draw-bitmap command takes the current scale factors as raw byte arrays, so they are
		// converted with BitConverter in the machine's byte order.
		var horizontalScaleFactor = BitConverter.GetBytes(_transformation.HorizontalScaleFactor);
		var verticalScaleFactor = BitConverter.GetBytes(_transformation.VerticalScaleFactor);
		cmds[0] = vme.CreateDrawBitmap(stBitmapId, bm, (uint)DrawType.BackgroundBitmap, 0xFF000000, horizontalScaleFactor, verticalScaleFactor);
        cmds[0].Execute(g, this);
      }
    }

    /// <summary>
    /// Builds a one-command stream that draws a fixed image id over the element's full rectangle;
    /// elements that are not installed or that fail to paint get this stream, so they still show up
    /// at their position.
    /// </summary>
    IOfflinePaintCommandStream CreateInvalidElement(IVisualElem elem)
    {
      System.Diagnostics.Debug.Assert(elem != null);
      Rectangle pos = new Rectangle(0, 0, 0, 0);
      elem.GetRect(ref pos, true, true);
      Guid noSizeBitmap = new Guid("{C14F2200-4A8E-4520-8730-3505CF19C4A6}");

      IVisualPaintCommand[] cmds = new IVisualPaintCommand[1];
      IVisualPaintCommandFactoryEx2 vme = APEnvironment.CreateFirstVisualPaintCommandFactory();
      // The image id is the string form of the fixed GUID above, not a name looked up in the
      // project.
      string imageId = noSizeBitmap.ToString();
      
	  	var horizontalScaleFactor = BitConverter.GetBytes(_transformation.HorizontalScaleFactor);
		var verticalScaleFactor = BitConverter.GetBytes(_transformation.VerticalScaleFactor);
	  cmds[0] = vme.CreateDrawBitmap(imageId, pos, (uint)DrawType.VisuElement, 0, horizontalScaleFactor, verticalScaleFactor);
      return new OfflinePaintCommandStream(cmds);
    }

    /// <summary>
    /// Looks up the image pools reachable from this project and object and returns the size of the
    /// matching image, or Size.Empty when the id is empty, no pool holds it or the pool returns no
    /// image.
    /// </summary>
    private Size GetImageSize(string stId)
    {
      if (stId != null && stId.Length > 0)
      {
        IImagePoolSearcher2 poolsearcher = APEnvironment.CreateImagePoolSearcher();
        poolsearcher.Initialize(this.ProjectHandle, this.ObjectGuid, false);
        IImagePoolObject poObj = poolsearcher.SearchForImagePool(stId);
        if (poObj != null)
        {
          Image theImage = poObj.GetImageFromID(stId);
          if (theImage != null)
            return theImage.Size;
        }
      }
      return Size.Empty;
    }

    /// <summary>
    /// Reads the background color from the style derived for the current project and object; it
    /// returns Color.Empty when there is no style, no entry of that name or the entry is not a
    /// color, and callers treat Empty as "not set".
    /// </summary>
    Color GetBackgroundColorStyleEntry()
    {
      IVisualizationStyle style = Utilities.DeriveStyleCached(this.ProjectHandle, this.ObjectGuid);
      IVisualizationStyleEntry entry = null;
      if(style != null)
        style.TryGetEntry("Visualization-Background-Color", out entry);

      if(entry != null && entry.Type == VisualizationStyleEntryType.Color)
      {
        return (Color)entry.Value;
      }
      return Color.Empty;
    }

    public override void Paint(Graphics g)
    {
      Paint2(g, false);
    }

    /// <summary>
    /// While another visual object overrides what is painted, style and image lookups use that
    /// object's GUID; the setter only changes the stored GUID, so an active override still takes
    /// precedence.
    /// </summary>
    public override Guid ObjectGuid
    {
      get
      {
        return _overridePaintObject != null ? _overridePaintObject.MetaObject.ObjectGuid : _objectGuid;
      }
      set
      {
        _objectGuid = value;
      }
    }  
 
    /// <summary>
    /// Paints one complete frame; bFromFrame is true when called from PaintScaled, which suppresses
    /// the style or default background so only explicit background settings or an override color
    /// fill.
    /// </summary>
    public void Paint2(Graphics g, bool bFromFrame)
    {
      if (_elements == null)
        return;
      IVisualElemList elements = _elements;
      if(_overridePaintObject != null)
        elements = _overridePaintObject.VisualElemList;

      IVisualElemList3 theList = elements as IVisualElemList3;
      IBackgroundSettings backgroundSettings = theList != null ? theList.Background : null;

      // The cached target size gates the device image: with no target size set, no device image is
      // drawn here.
      Size targetSize = this.CachedTargetDisplaySize();

      // device image
      if(this._overridePaintObject == null && !_toplevelScaledPainting)
      { 
        if (_deviceImageRenderer != null && _deviceImageRenderer.ShowDeviceImage(false) && targetSize != Size.Empty)
        {
          Size size = this.CachedTargetDisplaySize();
          Rectangle targetRect = new Rectangle(0, 0, size.Width, size.Height);
          _deviceImageRenderer.DrawDeviceImageAndTransformOrigin(g, false, false, System.Drawing.Rectangle.Empty, targetRect);          
        }
      }

      Rectangle bkRect = System.Drawing.Rectangle.Empty;
      // The style color is cached in _bgColorStyle, with Color.Empty meaning not yet resolved;
      // when the style has no entry, white is stored, so the lookup is not repeated until
      // InvalidatePaintCacheAndStyles resets it.
      if(_bgColorStyle == Color.Empty)
      {
        _bgColorStyle = this.GetBackgroundColorStyleEntry();
        if(_bgColorStyle == Color.Empty) // no style item found use white as default
          _bgColorStyle = Color.White;
      }
      Color c = _bgColorStyle;
      // When the device image is shown and the style defines no background color, the cached white
      // default is dropped, so the device image stays visible unless the element list's own
      // background settings ask for a color.
      if (bFromFrame || 
        (_deviceImageRenderer != null && 
        _deviceImageRenderer.ShowDeviceImage(false) && 
        this.GetBackgroundColorStyleEntry() == Color.Empty))
        c = Color.Empty;
      // An explicit override color set through SetOverrideBackgroundColor wins over both the style
      // color and the suppression above.
      if(_bgColorOverride != null)
        c = (Color)_bgColorOverride;
      // Fills only when the element list's background settings request a color or a non-empty
      // color is left from the steps above.
      if (
        (backgroundSettings != null && backgroundSettings.UseBackgroundColor)  ||
        (c != Color.Empty)) 
      {
        // With an override object the fill covers that object's own size mapped through the
        // transformation, not the whole clip area.
        if (_overridePaintObject != null)
        {                    
          Rectangle visibleVisuRect = CalculateCurrentVisuRectangle();
          bkRect = _transformation.TransformRectangleExact(visibleVisuRect);
        }
        else
        {
          bkRect = Rectangle.Round(g.VisibleClipBounds);
        }

        Color bkColor;
        if(backgroundSettings != null && backgroundSettings.UseBackgroundColor)
        {
          #region Check for named background color
          // A named background color is resolved through the current style by its canonical name;
          // if the style lacks that entry or it is not a color, the stored ARGB value of the
          // settings is used instead.
          if(backgroundSettings is IBackgroundSettings2 && 
            ((IBackgroundSettings2)backgroundSettings).NamedBackgroundColor != null &&
            NamedColorHelper.IsNamedColor(((IBackgroundSettings2)backgroundSettings).NamedBackgroundColor))
          {
            // find named item in current style
            IVisualizationStyle style = Utilities.DeriveStyleCached(this.ProjectHandle, this.ObjectGuid);
            object[] tokens = (object[])((IBackgroundSettings2)backgroundSettings).NamedBackgroundColor;
            IVisualizationStyleEntry entry;
            if(style != null && 
              style.TryGetEntry(NamedColorHelper.GetCanonicalName(tokens), out entry) && 
              entry.Type == VisualizationStyleEntryType.Color)
            {
              bkColor = (Color)entry.Value;
            }
            else
              bkColor = Color.FromArgb(backgroundSettings.BackgroundColor);
          }
          else
            bkColor = Color.FromArgb(backgroundSettings.BackgroundColor);
          #endregion
        }
        else
        {
          bkColor = c;
        }
        SolidBrush backBrush = new SolidBrush(bkColor);
        // The rectangle is grown by one pixel in each direction, because a rounded clip or
        // transformed rectangle can leave a one-pixel unpainted edge on the right and bottom.
        bkRect.Width++;
        bkRect.Height++;
        g.FillRectangle(backBrush, bkRect);
      }
      if (backgroundSettings != null &&
        backgroundSettings.UseBackgroundBitmap)
      {
        PaintBackgroundBitmap(g, backgroundSettings.BackgroundBitmapId);
      }

      // The target frame and grid are drawn only in the normal editor view, never for an override
      // object or during top-level scaled painting, and they cover the whole visible clip.
      if (this._overridePaintObject == null && !_toplevelScaledPainting)
      {
        bkRect = Rectangle.Round(g.VisibleClipBounds);
        PaintTargetSize(g, bkRect);
        PaintGrid(g, bkRect);
      }

      // Clipping to the device image's target rectangle is applied after the background and grid,
      // so only the elements are limited to the display area of the device.
      if (_deviceImageRenderer != null && _deviceImageRenderer.ShowDeviceImage(false))
      {
        Size size = this.CachedTargetDisplaySize();
        if (size != Size.Empty)
        {
          Rectangle targetRect = new Rectangle(0, 0, size.Width, size.Height);
          _deviceImageRenderer.SetClippingRegion(g, false, false, System.Drawing.Rectangle.Empty, targetRect);
        }
      }

      // Elements come from the override object when one is set, so a referenced visualization
      // paints its own list instead of this one.
      PaintElements(g, elements);
    }

    /// <summary>
    /// Shades everything in rect outside the target display area, to mark the part of the canvas
    /// that falls beyond the device screen; it is skipped while the device image is shown.
    /// </summary>
    private void PaintTargetSize(Graphics g, Rectangle rect)
    {
      if (_deviceImageRenderer != null && _deviceImageRenderer.ShowDeviceImage(false))
        return;

      
      Size targetSize = this.CachedTargetDisplaySize();
	  	  
      // Without a configured target size, nothing is shaded when the view starts at or right of
      // and below the origin; otherwise a default size is used as the frame.
      if (targetSize == Size.Empty)
      {
        if (rect.X >= 0 && rect.Y >= 0) // visu position on top left
          return;
        targetSize = DEFAULT_TARGET_SIZE;
      }
      Color c = GetBackgroundColorStyleEntry();
      if (c != Color.Empty)
      {
        // The frame color inverts the RGB of the style background and sets alpha to 0x88; for
        // white 0xFFFFFFFF the inversion gives 0, so the brush is black at alpha 136 out of 255.
        int i = ~c.ToArgb();
        i &= 0x00FFFFFF;
        i |= unchecked((int)0x88000000);
        _brushTargetFrame = new SolidBrush(Color.FromArgb(i));
      }
      else
        _brushTargetFrame = new SolidBrush(Color.FromArgb(0xff, 0x80, 0x80, 0x80));
      Rectangle tagetRect = new Rectangle(0, 0, targetSize.Width, targetSize.Height);
      // Excluding the target rectangle from the clip makes the fill cover only the outside area,
      // and ResetClip then clears all clipping on the Graphics, not just this exclusion.
      g.ExcludeClip(tagetRect);
      g.FillRectangle(_brushTargetFrame, rect);
      g.ResetClip();
    }

  
    /// <summary>
    /// Draws one-pixel dots at every grid-size step across rect when the grid option is on; dots
    /// use the inverted style background color at full opacity, or black when the style has no
    /// background color.
    /// </summary>
    private void PaintGrid(Graphics g, Rectangle rect)
    {      
        if (OptionHelper.GridVisible)
        {
          if (!rect.IsEmpty)
          {
            Color c = GetBackgroundColorStyleEntry();
            if (c != Color.Empty)
            {
              int i = ~c.ToArgb();
              i |= unchecked((int)0xFF000000);
              _brushGrid = new SolidBrush(Color.FromArgb(i));
            }
            int gs = OptionHelper.GridSize;
            // Grid sizes below 10 are raised to 10, which limits how many dots a large rectangle
            // can produce.
            if (gs < 10)
              gs = 10;
            // Start points are snapped down to a multiple of the grid size so dots stay at the
            // same canvas positions as the view scrolls; for X = 23 and size 10 the first column
            // is at 20, and for X = -23 C#'s remainder of -3 gives -20.
            int xs = rect.X - (rect.X % gs);
            int ys = rect.Y - (rect.Y % gs);
            for (int i = xs; i < rect.X + rect.Width; i += gs)
            {
              for (int j = ys; j < rect.Y + rect.Height; j += gs)
              {
                g.FillRectangle(_brushGrid, i, j, 1, 1);
              }
            }
          }
        }
    }
    #endregion  // BaseRenderer Override

    internal void PaintElements(Graphics g, IVisualElem[] elements)
    {
      System.Diagnostics.Debug.Assert(elements != null);
      PaintElements(g, (System.Collections.IEnumerable)elements);
    }

    internal void PaintElements(Graphics g, IVisualElemList elements)
    {
      System.Diagnostics.Debug.Assert(elements != null);
      PaintElements(g, (System.Collections.IEnumerable)elements);
    }

    /// <summary>
    /// True while the paint cache holds no streams, meaning the next paint must build every
    /// element's commands from scratch.
    /// </summary>
    internal bool ShowWaitCursor { get { return _paintCache.Empty; } }

    /// <summary>
    /// Paints elements in list order, so later elements draw over earlier ones; each element's
    /// command stream is taken from the cache or built once and stored.
    /// </summary>
    private void PaintElements(Graphics g, System.Collections.IEnumerable elements)
    {
      foreach (IVisualElem elem in elements)
      {
        // Meeting an element of this type clears the whole cache, so every element from here on,
        // and in later paints, is rebuilt.
        if (elem.TypeName == "VisuFbGroup")
          _paintCache.Invalidate();

        #region Get painting commands

        IOfflinePaintCommandStream cs;
        // Add is only reached after a failed lookup, so the dictionary never receives a duplicate
        // key for the same element.
        if (!_paintCache.TryGetPaintComands(elem, out cs))
        {
          cs = DrawVisualElement(elem);
          _paintCache.Add(elem, cs);
        }
        #endregion

        // The factory may return a scaled painter for this element; when that painter reports it
        // painted the element, the normal stream is not executed for it.
        ScaledPainter scaled = ScaledElementPainterFactory.Create(this, _transformation, elem, _toplevelScaledPainting && _overridePaintObject == null, _displayRect);
        if(elem.ElementName.Equals("TabControl") || elem.ElementName.Equals("GroupBox"))
          // hack because on paintscaled TabControl and GroupBoxs are not Painted!
          PaintElementToScreen(elem, cs, g); 
        if (scaled != null && scaled.PaintElement(g))
        {
          // In top-level scaled painting a frame content painter that handled its element ends the
          // loop, so elements after it are not painted in that pass.
          if (scaled is FrameContentPainter && ((FrameContentPainter)scaled).ToplevelScaledPainting)
            // paint just content under cursor
            break;
          continue;
        }

        PaintElementToScreen(elem, cs, g);
      }
    }

    /// <summary>
    /// Runs the element's commands, letting elements with special painting add output before,
    /// instead of or after the command stream according to the flags in their paint mode.
    /// </summary>
    private void PaintElementToScreen(IVisualElem elem, IOfflinePaintCommandStream pcs, Graphics g)
    {
      System.Diagnostics.Debug.Assert(elem != null, "elem != null");
      System.Diagnostics.Debug.Assert(pcs != null, "pcs != null");
      System.Diagnostics.Debug.Assert(g != null, "g != null");

      IVisualElemSpecialPainting special = elem as IVisualElemSpecialPainting;
      if (special == null || special.PaintMode == SpecialPaintMode.Noop)
      {
        pcs.Execute(g, this);
        return;
      }

      System.Diagnostics.Debug.Assert(special != null, "special != null");

      // Paint modes are bit flags and are checked one at a time, so several stages can run in one
      // call; ExecutePcs replaces the stream execution rather than adding to it.
      if ((special.PaintMode & SpecialPaintMode.BeforeElement) != 0)
        special.Paint(SpecialPaintMode.BeforeElement, g);
      if ((special.PaintMode & SpecialPaintMode.ExecutePcs) != 0)
        special.Paint(SpecialPaintMode.ExecutePcs, g);
      else
        pcs.Execute(g, this);
      if ((special.PaintMode & SpecialPaintMode.AfterElement) != 0)
        special.Paint(SpecialPaintMode.AfterElement, g);
    }

    /// <summary>
    /// Builds the command stream for one element at the current scale factors; elements whose type
    /// is not installed are reported as missing, and any exception is logged as an error message,
    /// both returning the placeholder stream.
    /// </summary>
    private IOfflinePaintCommandStream DrawVisualElement(IVisualElem elem)
    {
      try
      {
        if (!Utilities.IsElementInstalled(elem.TypeName))
        {
          _missingElementsReporting.ReportMissing(elem.ElementName, ProjectHandle, ObjectGuid, Severity.Error);
          return CreateInvalidElement(elem);
        }              

        SizeF factor = new SizeF(_transformation.HorizontalScaleFactor, _transformation.VerticalScaleFactor);
        return PaintHelper.PaintElement(elem, factor);        
      }
      catch (Exception ex)
      {
        string message = string.Format(Strings.UpdatingElementError_Pattern, elem.TypeName, ex.Message);
        APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error, message));
        return CreateInvalidElement(elem);
      }
    }


    /// <summary>
    /// Only valid while an override object is set; returns that object's area in unscaled
    /// coordinates, starting at the origin.
    /// </summary>
    private Rectangle CalculateCurrentVisuRectangle()
    {
      System.Diagnostics.Debug.Assert(_overridePaintObject != null);
      return new Rectangle(new Point(0, 0), _overridePaintObject.Size);
    }

    public IVisualElemList ElementsToPaint
    {
      get { return _elements; }
      set { _elements = value; }
    }

    /// <summary>
    /// Created on first use with the original project handle, object GUID and target constraints,
    /// and recreated after InvalidatePaintCacheAndStyles sets it back to null.
    /// </summary>
    OfflinePainting.OfflinePaintHelper PaintHelper
    {
      get
      {
        if (_paintHelper == null)
          _paintHelper = new OfflinePainting.OfflinePaintHelper(this._originalProjectHandle, this._objectGuid, this._targetConstraints);
        return _paintHelper;
      }
    }

    public IVisualObject OverrideVisualObjectToPaint
    {
      get { return _overridePaintObject; }
      set { _overridePaintObject = value; }
    }

    internal ScaledElementPropertiesCache ScaledElementPropertiesCache { get { return _scaledElementsPropertiesCache; } }   
  
    #region Helpers

    /// <summary>
    /// Maps a rectangle via the transformation matrix
    /// </summary>
    /// <param name="rectOrg">original rectangle</param>
    /// <returns>mapped rectangle</returns>
    public Rectangle TransformRectangle(Rectangle rectOrg)
    {
      return _transformation.TransformRectangle(rectOrg);
    }

    /// <summary>
    /// Maps an array of points via the transformation matrix
    /// </summary>
    /// <param name="pointsOrg">original points</param>
    /// <returns>mapped points</returns>
    public Point[] TransformPoints(Point[] pointsOrg)
    {
      return _transformation.TransformPoints(pointsOrg);
    }

    /// <summary>
    /// Maps an integer via the transformation matrix
    /// </summary>
    /// <param name="iOrg">original integer</param>
    /// <returns>mapped integer</returns>
    public int TransformInt(int iOrg)
    {
      return _transformation.TransformInt(iOrg);
    }

    /// <summary>
    /// Maps a double via the transformation matrix
    /// </summary>
    /// <param name="dOrg">original double</param>
    /// <returns>mapped double</returns>
    public double TransformDouble(double dOrg)
    {
      return _transformation.TransformDouble(dOrg);
    }

    #endregion

    public Guid RootVisuParentObjectGuid { get { return this._parentGuid; } }

    /// <summary>
    /// Records the parent GUID and keeps the current project handle as the original one, which
    /// PaintHelper and TopLevelProjectHandle use; the scaled element cache gets the same style
    /// context.
    /// </summary>
    internal void DetermineParentObject()
    {
      IMetaObjectStub metaStub = APEnvironment.ObjectMgr.GetMetaObjectStub(this._projectHandle, this._objectGuid);
      _parentGuid = metaStub.ParentObjectGuid;
      this._originalProjectHandle = this._projectHandle;

      _scaledElementsPropertiesCache.SetStyleContext(this._originalProjectHandle, this._objectGuid);
    }

    #region IOfflineEditorRenderer Members

    /// <summary>
    /// Takes the element list from the visual object and, when a meta object is attached, its
    /// project handle and GUID; without a meta object those values stay unset and
    /// DetermineParentObject is not called.
    /// </summary>
    public void Initialize(IMetaObject metaObjectToVisual)
    {
      if(metaObjectToVisual == null)
        throw new ArgumentNullException("metaObjectToVisual");

      _vo = metaObjectToVisual.Object as IVisualObject;
      if(_vo == null)
        throw new ArgumentException("metaObject does not point to an IVisualObject", "metaObjectToVisual");

      this._elements = _vo.VisualElemList;
      if(_vo.MetaObject != null)
      {
        this._projectHandle = _vo.MetaObject.ProjectHandle;
        this._objectGuid = _vo.MetaObject.ObjectGuid;      
        DetermineParentObject();
      }
    }

    #endregion

    #region IOfflineEditorRenderer Members
    public void SetOverrideBackgroundColor(Color? c)
    {
      _bgColorOverride = c;
    }    

    /// <summary>
    /// Paints with the top-level scaled flag and the given display rectangle, then restores the
    /// previous flag even if painting throws; _displayRect keeps the last value.
    /// </summary>
    public void PaintScaled(Graphics g, Rectangle rect)
    {
      bool bScaled = _toplevelScaledPainting;
      try
      {
        this._toplevelScaledPainting = true;
        this._displayRect = rect;
        Paint2(g, true);
      }
      finally
      {
        this._toplevelScaledPainting = bScaled;
      }
    }

    /// <summary>
    /// Maps a rectangle via the transformation matrix
    /// </summary>
    /// <param name="rectOrg">original rectangle</param>
    /// <returns>mapped rectangle</returns>
    public RectangleF TransformRectangle(RectangleF rectOrg)
    {
      return _transformation.TransformRectangle(rectOrg);
    }

    /// <summary>
    /// Maps an array of points via the transformation matrix
    /// </summary>
    /// <param name="pointsOrg">original points</param>
    /// <returns>mapped points</returns>
    public PointF[] TransformPoints(PointF[] pointsOrg)
    {
      return _transformation.TransformPoints(pointsOrg);
    }

    #endregion

    private TransformationHelper _transformation = new TransformationHelper();
    private Guid _parentGuid = Guid.Empty;    
    private NotInstalledElementsReporting _missingElementsReporting = new NotInstalledElementsReporting();
    private ScaledElementPropertiesCache _scaledElementsPropertiesCache = new ScaledElementPropertiesCache();

    private SolidBrush _brushGrid = new SolidBrush(Color.FromArgb(0xff, 0, 0, 0));

    /// <summary>
    /// Drops all cached command streams, the scaled element styles, the paint helper and the
    /// resolved background color, so the next paint rebuilds them from the current style and
    /// constraints.
    /// </summary>
    internal void InvalidatePaintCacheAndStyles()
    {
      this._paintCache.Invalidate();
      this._scaledElementsPropertiesCache.InvalidateStyle();

      this._paintHelper = null;
      this._bgColorStyle = Color.Empty;
    }

    internal void InvalidatePaintCache(IVisualElem elem)
    {
      if(elem != null)
        this._paintCache.Invalidate(elem);
    }

    /// <summary>
    /// Only sets a flag; the target size is recomputed when it is next requested.
    /// </summary>
    internal void InvalidateTargetDisplaySize()
    {
      _bDetermineTargetDisplaySize = true;
    }

    internal TemporaryUngroupingInfo UngroupingInfo { get { return _ungroupingInfo; } }

    private Color _bgColorStyle = Color.Empty;
    private TemporaryUngroupingInfo _ungroupingInfo = new TemporaryUngroupingInfo();

    /// <summary>
    /// Maps each element to its built command stream; keys are compared the way the element type
    /// defines equality.
    /// </summary>
    private class PaintingCache
    {
      Dictionary<IVisualElem, IOfflinePaintCommandStream> _dictElem2Commands = new Dictionary<IVisualElem, IOfflinePaintCommandStream>();
      /// <summary>
      /// Dictionary.Add throws when the element is already present, so callers must check with
      /// TryGetPaintComands first.
      /// </summary>
      public void Add(IVisualElem elem, IOfflinePaintCommandStream pcs)
      { _dictElem2Commands.Add(elem, pcs); }

      public bool Empty { get { return _dictElem2Commands.Count == 0; } }

      public void Invalidate()
      {
        _dictElem2Commands.Clear();
      }

      public void Invalidate(IVisualElem elem)
      {
        if(elem != null)
          _dictElem2Commands.Remove(elem);
      }

      public bool TryGetPaintComands(IVisualElem elem, out IOfflinePaintCommandStream pcs)
      {
        System.Diagnostics.Debug.Assert(elem != null, "elem != null");
        return _dictElem2Commands.TryGetValue(elem, out pcs);
      }
    }

    private PaintingCache _paintCache = new PaintingCache();
    private IVisualElemTargetConstraint[] _targetConstraints;

    #region TransformationHelper Member delegating function

    public int TopLevelProjectHandle
    {
      get
      {
        return _originalProjectHandle;
      }
    }

    public Guid TopLevelObjectGuid
    {
      get
      {
        return _objectGuid;
      }
    }
    
    

    #endregion

    #region Member
    private IVisualElemList _elements;
    private IVisualObject _vo;
    private bool _toplevelScaledPainting = false;
    private Rectangle _displayRect;
    private int _originalProjectHandle;    
    private IVisualObject _overridePaintObject;
    private OfflinePainting.OfflinePaintHelper _paintHelper = null;
    private Color? _bgColorOverride = null;
    #endregion

  }

  /// <summary>
  /// Holds the group being ungrouped and the GUIDs of its member elements, both matched against
  /// each element's Identification.
  /// </summary>
  internal class TemporaryUngroupingInfo
  {
    internal void Reset()
    {
      _ungroupingGroup = null;
      _ungroupingElems = null;
    }

    internal void Set(Guid group, IEnumerable<Guid> elems)
    {
      _ungroupingGroup = group;
      // The GUIDs are copied into a HashSet, so later changes to the passed sequence have no
      // effect and duplicates collapse.
      _ungroupingElems = new HashSet<Guid>(elems);
    }

    internal bool IsUngroupingGroup(IVisualElem elem)
    {
      System.Diagnostics.Debug.Assert(elem != null, "elem != null");
      // Returns false after Reset or before any Set, because the group GUID is nullable and only a
      // set value can match.
      return _ungroupingGroup.HasValue && _ungroupingGroup.Value == elem.Identification;
    }

    internal bool IsUngroupingElem(IVisualElem elem)
    {
      System.Diagnostics.Debug.Assert(elem != null, "elem != null");
      return _ungroupingElems != null && _ungroupingElems.Contains(elem.Identification);
    }

    private Guid? _ungroupingGroup;
    private HashSet<Guid> _ungroupingElems;
  }
}
