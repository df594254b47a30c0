/*
 * Wrappers that convert property values between the loosely typed ArrayList form used for storage
 * and a typed object the property view edits: a single colour, a font with colour, a gradient, a
 * list of access-right entries, and an enumeration selection. Each wrapper caches both forms.
 * Setting ArrayListObject rebuilds the typed value through ConvertToStandardObject. Setting
 * StandardObject rebuilds the list through ConvertToArrayObject, so the two stay in step whichever
 * side is written last. GetTree turns the cached typed value into nodes for a project-compare
 * tree. The enum wrapper also builds parallel lists of value names and display texts, optionally
 * filtered by a visibility checker.
 */
using System;
using System.Diagnostics;
using System.Collections;

using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualElem
{
  #region ColorPropertyWrapper

  /// <summary>
  /// Wraps a colour stored as one ARGB entry at index 0 of the list and exposes it as a
  /// System.Drawing.Color.
  /// </summary>
  public class ColorPropertyWrapper: IPropertyViewObjectWrapper, IPropertyViewObjectWrapperGenericDiffTree
  {
    /// <summary>
    /// Stored form; ConvertToStandardObject reads only element 0.
    /// </summary>
    System.Collections.ArrayList _objectList;
    /// <summary>
    /// Typed form, kept in step with _objectList by both property setters.
    /// </summary>
    private System.Drawing.Color _color;
    #region ctor

    /// <summary>
    /// Converts at once, so the list must already hold at least one element; with an empty list,
    /// reading index 0 throws ArgumentOutOfRangeException.
    /// </summary>
    public ColorPropertyWrapper(System.Collections.ArrayList objectList)
    {
      _objectList = objectList;
      _color = (System.Drawing.Color)ConvertToStandardObject(_objectList);
    }

    #endregion ctor

    #region IPropertyViewObjectWrapper Members

    /// <summary>
    /// konvertiert den ArrayList-Wert in das Standardobjekt-Objekt um
    /// </summary>
    /// <param name="arrayObject">Argument, den ArrayList-Wert </param>
    /// <returns>Ergebnis, der Standardobjekt-Wert</returns>
    public object ConvertToStandardObject(System.Collections.ArrayList arrayObject)
    {
      uint nValue = 0u;
      // A null element leaves nValue at 0, which FromArgb turns into a colour with all four
      // channels zero.
      object colorObject = (object)arrayObject[0];
      if (colorObject != null)
      {
        // An empty string gives 0xffffffff, which FromArgb reads as all four channels at 255.
        if (colorObject is string && string.IsNullOrEmpty((string)colorObject))
        {
          nValue = 0xffffffff;
        }
        else if (colorObject is INamedStyleColor)
        {
          // Named style colours contribute their FallbackValue, so the wrapper shows the concrete
          // fallback rather than the name.
          nValue = (uint)(((INamedStyleColor)colorObject).FallbackValue);
        }
        else
        {
          // Any other element is unboxed as uint, which succeeds only if the boxed value is
          // exactly a uint; a boxed int here throws InvalidCastException.
          nValue = (uint)(colorObject);
        }
      }
      // The unchecked cast to int keeps the bit pattern, so a high alpha byte simply makes the int
      // negative.
      System.Drawing.Color color = System.Drawing.Color.FromArgb((int)nValue);
      return color;
    }

    /// <summary>
    /// konvertiert den Standardobjekt-Wert in den ArrayList-Wert um
    /// </summary>
    /// <param name="standardObject">Argument, der Standardobjekt-Wert</param>
    /// <returns>Ergebnis, der ArrayList-Wert</returns>
    public System.Collections.ArrayList ConvertToArrayObject(object standardObject)
    {
      System.Collections.ArrayList arrayObjectColor = new System.Collections.ArrayList();
      // Builds the list from the cached _color field, not from the argument. The StandardObject
      // setter therefore assigns _color before calling this.
      int nColorValue = ((System.Drawing.Color)_color).ToArgb();
      // Stored as uint to match the uint unboxing in ConvertToStandardObject.
      arrayObjectColor.Add((uint)nColorValue);
      return arrayObjectColor;
    }

    /// <summary>
    /// ArrayList, welche verwendet wird um beliebige Typen zusammenzufassen 
    /// </summary>
    public System.Collections.ArrayList ArrayListObject
    {
      get { return _objectList; }
      set
      {
        _objectList = value;
        // Reconverting here keeps _color consistent with the newly assigned list.
        _color = (System.Drawing.Color)ConvertToStandardObject(_objectList);
      }
    }

    /// <summary>
    /// liefert den Standard Wert zurueck
    /// </summary>
    public object StandardObject
    {
      get { return _color; }
      set
      {
        // The cast throws if value is not a Color; _color must be assigned first because
        // ConvertToArrayObject reads the field.
        _color = (System.Drawing.Color)value;
        _objectList = ConvertToArrayObject(_color);
      }
    }

    #endregion IPropertyViewObjectWrapper Members

    #region IPropertyViewObjectWrapperGenericDiffTree Members

    /// <summary>
    /// Produces a single colour node built from _color, with no named colour and both configuration
    /// entries Undefined; parent is not used.
    /// </summary>
    public PELTELOR.ElreVia.ProjectCompare.IDiffGenericNode GetTree(PELTELOR.ElreVia.ProjectCompare.IDiffGenericContentProviderBase provider, PELTELOR.ElreVia.ProjectCompare.IDiffGenericNode parent)
    {
      // The same Undefined value is passed for both configuration-entry arguments of the node.
      PELTELOR.ElreVia.VisualElem.Trace.Compare.ConfigurationEntry notVisited = PELTELOR.ElreVia.VisualElem.Trace.Compare.ConfigurationEntry.Undefined;

      PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.ColorEditableDiffNode colorNode = new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.ColorEditableDiffNode(provider, this._color, notVisited, null, notVisited, null);

      return colorNode;
    }

    #endregion
  }

  #endregion ColorPropertyWrapper

  #region ColorFontPropertyWrapper

  /// <summary>
  /// eine Klasse, um den Eigenschaftstyp 'TEXTCOLORFONT_TYPE' von Umwandlungobjekten (GDI Objekt) in Objekten (ArrayList)
  /// um und umgekehrt
  /// </summary>
  public class ColorFontPropertyWrapper : IPropertyViewObjectWrapper, IPropertyViewObjectWrapperGenericDiffTree
  {
    #region member

    /// <summary>
    /// ArrayList, welches verwendet wird um beliebige Typen zusammenzufassen 
    /// </summary>
    System.Collections.ArrayList _objectList;

    /// <summary>
    /// Color und Font im 'ColorFontView' Objekt 
    /// </summary>
    private PropertyView.ColorFontView _colorFont;

    /// <summary>
    /// Infos zu den Targetfonts
    /// </summary>
    private IVisualTargetFonts _fonts;

    #endregion member

    #region ctor

    /// <summary>
    /// der Konstruktor
    /// </summary>
    /// <param name="objectList">ArrayList-Wert</param>
    public ColorFontPropertyWrapper(System.Collections.ArrayList objectList, object tag)
    {
      // test
      try
      {
        // Expects the five-entry layout: name, size, style flags, charset, colour.
        // ConvertToStandardObject also accepts a single IFontDescription.
        Debug.Assert(objectList.Count == 5);
        if (tag != null)
        {
          // The tag, when given, must be an IVisualTargetFonts; it is used to map font names to
          // Windows fonts.
          _fonts = (IVisualTargetFonts)tag;
        }
        _objectList = objectList;
        // _fonts must be assigned before this call, because the conversion consults it. Any
        // exception is swallowed by the catch below and leaves _colorFont null.
        _colorFont = (PropertyView.ColorFontView)ConvertToStandardObject(_objectList);
      }
      catch (Exception ex)
      {
        Debug.Assert(false, ex.Message);
      }
    }

    #endregion ctor

    #region IPropertyViewObjectWrapper Members

    /// <summary>
    /// konvertiert den ArrayList-Wert in das Standardobjekt-Objekt um
    /// </summary>
    /// <param name="arrayObject">Argument, den ArrayList-Wert </param>
    /// <returns>Ergebnis, der Standardobjekt-Wert</returns>
    public object ConvertToStandardObject(System.Collections.ArrayList arrayObject)
    {
      // Short path for a one-element list holding a font description; the target-font mapping and
      // charset are not applied here.
      if (arrayObject.Count == 1 && arrayObject[0] is IFontDescription)
      {
        IFontDescription fontDescr = arrayObject[0] as IFontDescription;
        // Uses the colour directly if it is a System.Drawing.Color; otherwise casts it to
        // INamedStyleColor and takes its OriginalColor.
        System.Drawing.Color drawingColor =
          fontDescr.Color is System.Drawing.Color ? (System.Drawing.Color)(object)fontDescr.Color : ((INamedStyleColor)(object)fontDescr.Color).OriginalColor;
        // The size is interpreted in pixels, as in the five-entry path.
        PropertyView.ColorFontView result = new PropertyView.ColorFontView(drawingColor, new System.Drawing.Font(fontDescr.Name, (float)fontDescr.Size, fontDescr.Style, System.Drawing.GraphicsUnit.Pixel));
        result.FontName = result.WindowsFontName = fontDescr.Name;

        return result;
      }

      object objFontName = null;
      object objFontSize = null;
      object objFontStyle = null;
      object objGdiCharSet = null;
      object objColor = null;
      // Any count other than 5 (and the one-element case above) leaves every slot null. The result
      // is then an 11 px Arial, no style flags, charset 0, black.
      if (arrayObject.Count == 5)
      {
        objFontName = (object)arrayObject[0];
        objFontSize = (object)arrayObject[1];
        objFontStyle = (object)arrayObject[2];
        objGdiCharSet = (object)arrayObject[3];
        objColor = (object)arrayObject[4];
      }

      // Hole Font
      string fontName = "Arial";
      // An empty name also falls back to Arial; a non-string element throws InvalidCastException.
      if (objFontName != null)
      {
        fontName = (string)objFontName;
        if (fontName.Length == 0)
        {
          fontName = "Arial";
        }
      }

      // 11 px is the default when the size is missing or too small.
      float fontSize = 11f;
      if (objFontSize != null)
      {
        // Float sizes are taken as they are; other numeric types go through TypeSafeInteger and
        // lose any fraction.
        if (objFontSize is float)
        {
          fontSize = (float)objFontSize;
        }
        else
        {
          // alte Objekt is TypeSafeInteger
          TypeSafeInteger tmpFontSize = new TypeSafeInteger(objFontSize);
          fontSize = tmpFontSize.AsInt;
        }

        // Sizes at or below 0.5 are treated as unset, so a stored 0.4 becomes 11.
        if (fontSize <= 0.5)
        {
          fontSize = 11f;
        }
      }

      uint fontStyleFlags = 0;
      if (objFontStyle != null)
      {
        // The flags must be a boxed uint, which is the type ConvertToArrayObject writes.
        fontStyleFlags = (uint)(objFontStyle);
      }

      System.Drawing.FontStyle fontStyle = FontFlagUtilities.FontStyleFromFontStyleFlags(fontStyleFlags);

      byte gdiCharSet = 0;
      if (objGdiCharSet != null)
      {
        TypeSafeInteger tsInt = new TypeSafeInteger(objGdiCharSet);
        // The charset is narrowed to a byte via TypeSafeInteger before it is passed to the Font
        // constructor.
        gdiCharSet = tsInt.AsByte;
      }

      // Hole Farbe
      System.Drawing.Color color = System.Drawing.Color.Black;
      if (objColor != null)
      {
        TypeSafeInteger tmpColor = new TypeSafeInteger(objColor);
        // The colour entry may be any integer type that TypeSafeInteger accepts;
        // ConvertToArrayObject stores the signed ToArgb value.
        color = System.Drawing.Color.FromArgb(tmpColor.AsInt);
      }

      // Baue Font zusammen
      string matchingFontName = fontName;
      if (_fonts != null)
      {
        // Every target font is checked with no break, so if several share the name, the last one's
        // Windows name wins.
        foreach (IVisualTargetFont font in _fonts.TargetFonts)
        {
          if (font.FontName.Equals(fontName))
          {
            matchingFontName = font.WindowsMatchingFontName;
          }
        }
      }

      // The GDI font uses the matched Windows name. The stored name is kept separately in
      // FontName, so a round trip writes back the original name and not the substitute.
      System.Drawing.Font gdiFont = new System.Drawing.Font(matchingFontName, fontSize, fontStyle, System.Drawing.GraphicsUnit.Pixel, gdiCharSet);

      // Baue ColorFont Object zusammen
      return new PropertyView.ColorFontView(color, gdiFont) { FontName = fontName, WindowsFontName = matchingFontName };
    }

    /// <summary>
    /// konvertiert den Standardobjekt-Wert in den ArrayList-Wert um
    /// </summary>
    /// <param name="standardObject">Argument, der Standardobjekt-Wert</param>
    /// <returns>Ergebnis, der ArrayList-Wert</returns>
    public System.Collections.ArrayList ConvertToArrayObject(object standardObject)
    {
      // Throws InvalidCastException for anything but a ColorFontView. The entries are added in the
      // same order ConvertToStandardObject reads them.
      PropertyView.ColorFontView colorFont = (PropertyView.ColorFontView)standardObject;

      // Baue ArrayList zusammen
      System.Collections.ArrayList arrayObject = new System.Collections.ArrayList();

      // Speicher Font
      System.Drawing.Font gdiFont = colorFont.Font;

      // Fontname
      arrayObject.Add(colorFont.FontName);

      // Fontgroesse
      arrayObject.Add(gdiFont.Size);

      // FontStyle
      ushort fontStyle = 0;
      // Style bits are italic 1, bold 2, underline 4, strikeout 8; for example, bold plus
      // underline gives 2 | 4 = 6.
      if (gdiFont.Italic)
      {
        fontStyle = (ushort)(fontStyle | 1);
      }
      if (gdiFont.Bold)
      {
        fontStyle = (ushort)(fontStyle | 2);
      }
      if (gdiFont.Underline)
      {
        fontStyle = (ushort)(fontStyle | 4);
      }
      if (gdiFont.Strikeout)
      {
        fontStyle = (ushort)(fontStyle | 8);
      }
      // Written as uint because the reader unboxes this slot as uint. The size before it is
      // written as float, which the reader takes directly.
      arrayObject.Add((uint)fontStyle);

      // GdiCharSet
      arrayObject.Add(gdiFont.GdiCharSet);

      // Farbe
      arrayObject.Add(colorFont.Color.ToArgb());

      // Result has five entries: name, float size, uint flags, byte charset, int ARGB colour.
      return arrayObject;
    }

    /// <summary>
    /// ArrayList, welches verwendet wird um beliebige Typen zusammenzufassen 
    /// </summary>
    public System.Collections.ArrayList ArrayListObject
    {
      get
      {
        return _objectList;
      }
      set
      {
        _objectList = value;
        // Accepts five or six entries in the assertion. The conversion itself only reads lists of
        // exactly five, or one font description.
        Debug.Assert(_objectList.Count == 5 || _objectList.Count == 6);

        // Rebuilds the typed font from the new list; an invalid list throws here, since this
        // setter has no catch.
        _colorFont = (PropertyView.ColorFontView)ConvertToStandardObject(_objectList);
      }
    }

    /// <summary>
    /// liefert den Standard Wert zurueck
    /// </summary>
    public object StandardObject
    {
      get
      {
        return _colorFont;
      }
      set
      {
        // _colorFont is set first; the conversion then reads the argument, which is the same
        // object.
        _colorFont = (PropertyView.ColorFontView)value;
        _objectList = ConvertToArrayObject(_colorFont);
      }
    }

    #endregion IPropertyViewObjectWrapper Members

    #region IPropertyViewObjectWrapperGenericDiffTree Members

    public PELTELOR.ElreVia.ProjectCompare.IDiffGenericNode GetTree(PELTELOR.ElreVia.ProjectCompare.IDiffGenericContentProviderBase provider, PELTELOR.ElreVia.ProjectCompare.IDiffGenericNode parent)
    {
      return new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, "Not implemented yet", null);
    }

    #endregion
  }

  #endregion ColorFontPropertyWrapper

  #region GradientColourPropertyWrapper

  /// <summary>
  /// eine Klasse, um den Eigenschaftstyp 'GRADIENT_COLOUR' von Umwandlungobjekten (GDI Objekt) in Objekten (ArrayList)
  /// um und umgekehrt
  /// </summary>
  public class GradientColourPropertyWrapper : IPropertyViewObjectWrapper, IPropertyViewObjectWrapperGenericDiffTree
  {
    #region member

    /// <summary>
    /// ArrayList, welches verwendet wird um beliebige Typen zusammenzufassen 
    /// </summary>
    System.Collections.ArrayList _objectList;

    /// <summary>
    /// Color im 'GradientView' Objekt 
    /// </summary>
    private PropertyView.GradientView _gradient;

    /// <summary>
    /// Style used to resolve named colours; together with _namedColors it decides how colour slots
    /// are interpreted.
    /// </summary>
    private PELTELOR.ElreVia.VisualStyles.IVisualizationStyle _style;
    /// <summary>
    /// Named colour table passed through to every GradientView this wrapper creates.
    /// </summary>
    private object[][] _namedColors;

    #endregion member

    #region ctor

    /// <summary>
    /// Leaves all fields null; the instance needs ArrayListObject or StandardObject to be set
    /// before use.
    /// </summary>
    internal GradientColourPropertyWrapper()
    {
    }

    /// <summary>
    /// der Konstruktor
    /// </summary>
    /// <param name="objectList">ArrayList-Wert</param>
    public GradientColourPropertyWrapper(System.Collections.ArrayList objectList, object[][] namedColors, PELTELOR.ElreVia.VisualStyles.IVisualizationStyle style)
    {
      // test
      try
      {
        // The nine slots are: begin colour, end colour, angle, centre X, centre Y, gradient type,
        // two-colour mode, brightness, brightness colour.
        Debug.Assert(objectList.Count == 9);

        _objectList = objectList;

        _namedColors = namedColors;
        _style = style;

        // _namedColors and _style are assigned before converting because ColorToStandardObject
        // branches on them; a failure is swallowed and leaves _gradient null.
        _gradient = (PropertyView.GradientView)ConvertToStandardObject(_objectList);
      }
      catch (Exception ex)
      {
        Debug.Assert(false, ex.Message);
      }
    } // end of public GradientColourPropertyWrapper(ArrayList objectList)

    #endregion ctor

    #region IPropertyViewObjectWrapper Members

    /// <summary>
    /// Returns DefColor unless the slot holds a usable value. A uint of 0 counts as unset, so a
    /// stored 0 reads back as the default (black or white).
    /// </summary>
    private PropertyView.ColorOrNamedColor ColorToStandardObject(object colObject, PropertyView.ColorOrNamedColor DefColor)
    {
      PropertyView.ColorOrNamedColor result = DefColor;
      // With neither style nor named colours, only non-zero uint values are used and every other
      // type is ignored.
      if (_style == null && _namedColors == null)
      {
        uint nColorValue = 0;
        if (colObject != null && colObject is uint)
        {
          nColorValue = (uint)colObject;
        }
        // Zero is skipped, so the default colour passed in is kept.
        if (nColorValue != 0)
        {
          result.Color = System.Drawing.Color.FromArgb((int)nColorValue);
        }
      }
      else
      {
        if (colObject != null)
        {
          uint nColorValue = 0;
          if (colObject is uint)
          {
            nColorValue = (uint)colObject;
            if (nColorValue != 0)
            {
              result.Color = System.Drawing.Color.FromArgb((int)nColorValue);
            }
          }
          else
          {
            // Any non-null, non-uint value must be an INamedStyleColor, otherwise the cast throws;
            // it is resolved against _style.
            result.NamedColor = NamedColorPropertyWrapper.GetNamedColor((INamedStyleColor)colObject, _style);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// konvertiert den ArrayList-Wert in das Standardobjekt-Objekt um
    /// </summary>
    /// <param name="arrayObject">Argument, den ArrayList-Wert </param>
    /// <returns>Ergebnis, der Standardobjekt-Wert</returns>
    public object ConvertToStandardObject(System.Collections.ArrayList arrayObject)
    {
      object beginColorObject = null;
      object endColorObject = null;
      object angleObject = null;
      object centerXObject = null;
      object centerYObject = null;
      object gradientTypeObject = null;
      object useTowColorsObject = null;
      object brightnessObject = null;
      object brightnessColorObject = null;

      // Lists of any other length leave every slot null, which gives a black-to-white gradient
      // with all numbers 0.
      if (arrayObject.Count == 9)
      {
        beginColorObject = (object)arrayObject[0];
        endColorObject = (object)arrayObject[1];
        angleObject = (object)arrayObject[2];
        centerXObject = (object)arrayObject[3];
        centerYObject = (object)arrayObject[4];
        gradientTypeObject = (object)arrayObject[5];
        useTowColorsObject = (object)arrayObject[6];
        brightnessObject = (object)arrayObject[7];
        brightnessColorObject = (object)arrayObject[8];
      }

      // Farbe 1
      PropertyView.ColorOrNamedColor colorOrNamed1 = new PropertyView.ColorOrNamedColor(System.Drawing.Color.Black);
      // Begin colour defaults to black, end colour to white, and brightness colour to black.
      colorOrNamed1 = ColorToStandardObject(beginColorObject, colorOrNamed1);

      // Farbe 2
      PropertyView.ColorOrNamedColor colorOrNamed2 = new PropertyView.ColorOrNamedColor(System.Drawing.Color.White);
      colorOrNamed2 = ColorToStandardObject(endColorObject, colorOrNamed2);

      // Winkel
      int angleValue = 0;
      // Only short or int are read; other numeric types leave the angle at 0.
      if (angleObject != null)
      {
        if (angleObject is short)
        {
          angleValue = (short)angleObject;
        }
        if (angleObject is int)
        {
          angleValue = (int)angleObject;
        }
      }

      // Center
      System.Drawing.Point pointValue = new System.Drawing.Point();
      // Centre Y is read only when centre X is present; otherwise the point stays (0, 0).
      if (centerXObject != null)
      {
        if (centerXObject is short)
        {
          pointValue.X = (short)centerXObject;
        }
        if (centerXObject is int)
        {
          pointValue.X = (int)centerXObject;
        }

        // Same short or int rule as X.
        if (centerYObject != null)
        {
          if (centerYObject is short)
          {
            pointValue.Y = (short)centerYObject;
          }
          if (centerYObject is int)
          {
            pointValue.Y = (int)centerYObject;
          }
        }
      }

      // Type
      int typeValue = 0;
      if (gradientTypeObject != null)
      {
        if (gradientTypeObject is short)
        {
          typeValue = (short)gradientTypeObject;
        }
        if (gradientTypeObject is int)
        {
          typeValue = (int)gradientTypeObject;
        }

        // Only types 0, 1 and 2 are kept; for example, a stored 5 becomes 0 before the cast to
        // GradientLookType.
        if (typeValue != 0 &&
            typeValue != 1 &&
            typeValue != 2)
        {
          typeValue = 0;
        }
      }

      // Modus
      int modusValue = 0;
      if (useTowColorsObject != null)
      {
        if (useTowColorsObject is short)
        {
          modusValue = (short)useTowColorsObject;
        }
        if (useTowColorsObject is int)
        {
          modusValue = (int)useTowColorsObject;
        }
        // The two-colour mode is limited to 0 or 1; any other number becomes 0.
        if (modusValue != 1 &&
            modusValue != 0)
        {
          modusValue = 0;
        }
      }

      // Helligkeit
      int brightnessValue = 0;
      // Brightness is not range-checked and is passed on as read.
      if (brightnessObject != null)
      {
        if (brightnessObject is short)
        {
          brightnessValue = (short)brightnessObject;
        }
        if (brightnessObject is int)
        {
          brightnessValue = (int)brightnessObject;
        }
      }

      // Helligkeitsfarbe
      PropertyView.ColorOrNamedColor brightnessColor = new PropertyView.ColorOrNamedColor(System.Drawing.Color.Black);
      brightnessColor = ColorToStandardObject(brightnessColorObject, brightnessColor);
      // The named colour table is handed to the view so that it can offer those colours.
      return new PropertyView.GradientView(colorOrNamed1, colorOrNamed2, angleValue, pointValue, (PropertyView.GradientLookType)typeValue, modusValue, brightnessValue, brightnessColor, _namedColors);
    } // end of public object ConvertToStandardObject (ArrayList arrayObject)

    /// <summary>
    /// konvertiert den Standardobjekt-Wert in den ArrayList-Wert um
    /// </summary>
    /// <param name="standardObject">Argument, der Standardobjekt-Wert</param>
    /// <returns>Ergebnis, der ArrayList-Wert</returns>
    public System.Collections.ArrayList ConvertToArrayObject(object standardObject)
    {
      // Delegates to the static form, which needs no instance state.
      return ConvertToArrayObjectS(standardObject);
    } // end of public ArrayList ConvertToArrayObject(object standardObject)

    /// <summary>
    /// konvertiert den Standardobjekt-Wert in den ArrayList-Wert um
    /// </summary>
    /// <param name="standardObject">Argument, der Standardobjekt-Wert</param>
    /// <returns>Ergebnis, der ArrayList-Wert</returns>
    public static System.Collections.ArrayList ConvertToArrayObjectS(object standardObject)
    {
      // Throws for null; any other type that is not a GradientView throws InvalidCastException on
      // the next line.
      if (standardObject == null)
      {
        throw new ArgumentNullException("standardObject");
      }

      PropertyView.GradientView gradientView = (PropertyView.GradientView)standardObject;

      // Baue ArrayList zusammen
      System.Collections.ArrayList arrayObject = new System.Collections.ArrayList();

      // Farbe 1
      if (gradientView.Color_1.Color != null &&
          gradientView.Color_1.NamedColor == null)
      {
        // A plain colour (Color set, NamedColor null) is written as a uint ARGB value, matching
        // what ColorToStandardObject reads.
        System.Drawing.Color color = Utilities.GetColorOrNamedColor(gradientView.Color_1);
        int nValue1 = color.ToArgb();
        arrayObject.Add((uint)nValue1);
      }
      else
      {
        if (gradientView.Color_1.NamedColor != null)
        {
          // A named colour is written as a NamedStyleColor built from the array's colour and
          // canonical name. If both Color and NamedColor are null, nothing is written for this
          // slot.
          System.Diagnostics.Debug.Assert(PELTELOR.ElreVia.Controls.Controls.NamedColorHelper.IsNamedColor((object[])gradientView.Color_1.NamedColor), "NamedColorHelper.IsNamedColor(standardObject)");
          object[] cp = gradientView.Color_1.NamedColor;
          object myColor = new object();
          myColor = new NamedStyleColor(
            PELTELOR.ElreVia.Controls.Controls.NamedColorHelper.GetColor(cp),
            PELTELOR.ElreVia.Controls.Controls.NamedColorHelper.GetCanonicalName(cp));
          // Stored as an object so ColorToStandardObject later routes it to the named-colour
          // branch.
          arrayObject.Add(myColor);
        }
      }

      // Farbe 2
      if (gradientView.Color_2.Color != null &&
          gradientView.Color_2.NamedColor == null)
      {
        System.Drawing.Color color = Utilities.GetColorOrNamedColor(gradientView.Color_2);
        int nValue2 = color.ToArgb();
        arrayObject.Add((uint)nValue2);
      }
      else
      {
        if (gradientView.Color_2.NamedColor != null)
        {
          System.Diagnostics.Debug.Assert(PELTELOR.ElreVia.Controls.Controls.NamedColorHelper.IsNamedColor((object[])gradientView.Color_2.NamedColor), "NamedColorHelper.IsNamedColor(standardObject)");
          object[] cp = gradientView.Color_2.NamedColor;
          object myColor = new NamedStyleColor(
            PELTELOR.ElreVia.Controls.Controls.NamedColorHelper.GetColor(cp),
            PELTELOR.ElreVia.Controls.Controls.NamedColorHelper.GetCanonicalName(cp));
          arrayObject.Add(myColor);
        }
      }

      // Winkel
      int nAngle = gradientView.Angle;
      // Numeric slots are written as int, which the reader accepts alongside short.
      arrayObject.Add(nAngle);

      // Center
      int nCenterX = gradientView.Center.X;
      arrayObject.Add(nCenterX);

      int nCenterY = gradientView.Center.Y;
      arrayObject.Add(nCenterY);

      // Typ
      int nType = (int)gradientView.GradientType;
      arrayObject.Add(nType);

      // Modus
      int nModus = gradientView.UseTwoColors;
      // The mode is stored as an int; the reader limits it to 0 or 1.
      arrayObject.Add(nModus);

      // Helligkeit
      int nHelligkeit = gradientView.Brightness;
      arrayObject.Add(nHelligkeit);

      // Helligkeitsfarbe
      if (gradientView.Color_Brightness.Color != null &&
          gradientView.Color_Brightness.NamedColor == null)
      {
        // Same rule for the brightness colour as for the two gradient colours.
        System.Drawing.Color color = Utilities.GetColorOrNamedColor(gradientView.Color_Brightness);
        int nValue3 = color.ToArgb();
        arrayObject.Add((uint)nValue3);
      }
      else
      {
        if (gradientView.Color_Brightness.NamedColor != null)
        {
          // Unlike the two slots above, this named colour is not asserted before use.
          object[] cp = gradientView.Color_Brightness.NamedColor;
          object myColor = new NamedStyleColor(
            PELTELOR.ElreVia.Controls.Controls.NamedColorHelper.GetColor(cp),
            PELTELOR.ElreVia.Controls.Controls.NamedColorHelper.GetCanonicalName(cp));
          arrayObject.Add(myColor);
        }
      }

      // With every colour present, the list has nine entries in the order ConvertToStandardObject
      // reads.
      return arrayObject;
    } // end of public static ArrayList ConvertToArrayObjectS(object standardObject)

    /// <summary>
    /// ArrayList, welches verwendet wird um beliebige Typen zusammenzufassen 
    /// </summary>
    public System.Collections.ArrayList ArrayListObject
    {
      get
      {
        return _objectList;
      } // end of get
      set
      {
        _objectList = value;
        // The assertion documents the nine-slot layout; the conversion falls back to defaults for
        // other lengths.
        Debug.Assert(_objectList.Count == 9);

        _gradient = (PropertyView.GradientView)ConvertToStandardObject(_objectList);
      } // end of set
    } // end of public ArrayList ArrayListObject

    /// <summary>
    /// liefert den Standard Wert zurueck
    /// </summary>
    public object StandardObject
    {
      get
      {
        return _gradient;
      }
      set
      {
        // Values that are not a GradientView are ignored and both cached forms stay unchanged.
        if (value is PropertyView.GradientView)
        {
          _gradient = (PropertyView.GradientView)value;
          _objectList = ConvertToArrayObject(_gradient);
        }
      }
    } // end of public object StandardObject

    #endregion IPropertyViewObjectWrapper Members

    #region IPropertyViewObjectWrapperGenericDiffTree Members

    public PELTELOR.ElreVia.ProjectCompare.IDiffGenericNode GetTree(PELTELOR.ElreVia.ProjectCompare.IDiffGenericContentProviderBase provider, PELTELOR.ElreVia.ProjectCompare.IDiffGenericNode parent)
    {
      // Each of the three colour slots is also converted to a named style colour for display
      // beside its concrete colour.
      INamedStyleColor namedStyleColor1 = NamedColorPropertyWrapper.GetNamedStyleColor(_gradient.Color_1.NamedColor);
      INamedStyleColor namedStyleColor2 = NamedColorPropertyWrapper.GetNamedStyleColor(_gradient.Color_2.NamedColor);
      INamedStyleColor namedStyleColor3 = NamedColorPropertyWrapper.GetNamedStyleColor(_gradient.Color_Brightness.NamedColor);

      PELTELOR.ElreVia.VisualElem.Trace.Compare.ConfigurationEntry notVisited = PELTELOR.ElreVia.VisualElem.Trace.Compare.ConfigurationEntry.Undefined;

      // A missing concrete colour is shown as black.
      System.Drawing.Color color1 = _gradient.Color_1.Color == null ? System.Drawing.Color.Black : (System.Drawing.Color)_gradient.Color_1.Color;
      System.Drawing.Color color2 = _gradient.Color_2.Color == null ? System.Drawing.Color.Black : (System.Drawing.Color)_gradient.Color_2.Color;
      System.Drawing.Color colorb = _gradient.Color_Brightness.Color == null ? System.Drawing.Color.Black : (System.Drawing.Color)_gradient.Color_Brightness.Color;

      // Builds a "Gradient" node with children for type, the two colours, angle, centre, mode,
      // brightness and the brightness colour; parent is not used.
      PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.TitledDiffNode gradientNode = new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, "Gradient", null);
      gradientNode.AddChild(new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, string.Format("Type: {0}", _gradient.GradientType.ToString()), null));
      PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.TitledDiffNode color1Node = new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, "Color1", null);
      color1Node.AddChild(new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.ColorEditableDiffNode(provider, color1, notVisited, namedStyleColor1, notVisited, null));
      gradientNode.AddChild(color1Node);
      PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.TitledDiffNode color2Node = new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, "Color2", null);
      color2Node.AddChild(new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.ColorEditableDiffNode(provider, color2, notVisited, namedStyleColor2, notVisited, null));
      gradientNode.AddChild(color2Node);
      gradientNode.AddChild(new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, string.Format("Angle: {0}", _gradient.Angle.ToString()), null));
      gradientNode.AddChild(new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, string.Format("Center: {0}", _gradient.Center.ToString()), null));
      // The mode is shown as a boolean, true for any value above 0.
      gradientNode.AddChild(new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, string.Format("Use two colors: {0}", _gradient.UseTwoColors > 0), null));
      gradientNode.AddChild(new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, string.Format("Brightness: {0}", _gradient.Brightness.ToString()), null));
      PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.TitledDiffNode brightnessNode = new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, "Brightnesscolor", null);
      brightnessNode.AddChild(new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.ColorEditableDiffNode(provider, colorb, notVisited, namedStyleColor3, notVisited, null));
      gradientNode.AddChild(brightnessNode);
      return gradientNode;
    }

    #endregion
  }

  #endregion GradientColourPropertyWrapper

  #region UserManagementPropertyWrapper

  /// <summary>
  /// eine Klasse, um den Eigenschaftstyp 'USER_GROUP_AND_INFORMATION' von Umwandlungobjekten (GDI Objekt) in Objekten (ArrayList)
  /// um und umgekehrt
  /// </summary>
  public class UserManagementPropertyWrapper : IPropertyViewObjectWrapper, IPropertyViewObjectWrapperGenericDiffTree
  {
    #region member

    /// <summary>
    /// ArrayList, welches verwendet wird um beliebige Typen zusammenzufassen 
    /// </summary>
    System.Collections.ArrayList _objectList;

    /// <summary>
    /// ArrayList, welches die Klassen 'VisuAccessRightInfo' enthaelt.
    /// </summary>
    private System.Collections.ArrayList _groupAndInfoList;

    #endregion member

    #region ctor

    /// <summary>
    /// der Konstruktor
    /// </summary>
    /// <param name="objectList">ArrayList-Wert</param>
    public UserManagementPropertyWrapper(System.Collections.ArrayList objectList)
    {
      // test
      try
      {

        // No length check here; the list may have any number of entries, including zero.
        _objectList = objectList;

        // A failure is swallowed by the catch, which leaves _groupAndInfoList null.
        _groupAndInfoList = (System.Collections.ArrayList)ConvertToStandardObject(_objectList);
      }
      catch (Exception ex)
      {
        Debug.Assert(false, ex.Message);
      }
    } // end of public UserManagementPropertyWrapper(ArrayList objectList)

    #endregion ctor

    #region IPropertyViewObjectWrapper Members

    /// <summary>
    /// konvertiert den ArrayList-Wert in das Standardobjekt-Objekt um
    /// </summary>
    /// <param name="arrayObject">Argument, den ArrayList-Wert </param>
    /// <returns>Ergebnis, der Standardobjekt-Wert</returns>
    public object ConvertToStandardObject(System.Collections.ArrayList arrayObject)
    {
      // Produces one output entry per input entry, so positions are preserved.
      System.Collections.ArrayList groupAndInfoList = new System.Collections.ArrayList();
      int groupAndInfoListSize = arrayObject.Count;
      object groupAndInfoObject = null;
      if (groupAndInfoListSize > 0)
      {
        for (int nI = 0; nI < groupAndInfoListSize; nI++)
        {
          groupAndInfoObject = (object)arrayObject[nI];
          VisuAccessRightInfo info = new VisuAccessRightInfo();
          // Entries that are null or not IVisuAccessRightInfo are replaced by a new default
          // VisuAccessRightInfo instead of being dropped; matching entries are cast to the
          // concrete class.
          if (groupAndInfoObject != null &&
              groupAndInfoObject is IVisuAccessRightInfo)
          {
            info = ((VisuAccessRightInfo)groupAndInfoObject);
          }
          groupAndInfoList.Add(info);
        }
      }
      return groupAndInfoList;
    }

    /// <summary>
    /// konvertiert den Standardobjekt-Wert in den ArrayList-Wert um
    /// </summary>
    /// <param name="standardObject">Argument, der Standardobjekt-Wert</param>
    /// <returns>Ergebnis, der ArrayList-Wert</returns>
    public System.Collections.ArrayList ConvertToArrayObject(object standardObject)
    {
      if (standardObject == null)
      {
        throw new ArgumentNullException("standardObject");
      }

      // Returns the same list object, so after the StandardObject setter both fields refer to one
      // list and changes to either are visible through both.
      return (System.Collections.ArrayList)standardObject;
    }

    /// <summary>
    /// ArrayList, welches verwendet wird um beliebige Typen zusammenzufassen 
    /// </summary>
    public System.Collections.ArrayList ArrayListObject
    {
      get
      {
        return _objectList;
      }
      set
      {
        _objectList = value;
        // The assertion expects nine entries; the conversion itself accepts any length.
        Debug.Assert(_objectList.Count == 9);

        _groupAndInfoList = (System.Collections.ArrayList)ConvertToStandardObject(_objectList);
      }
    } // end of public ArrayList ArrayListObject

    /// <summary>
    /// liefert den Standard Wert zurueck
    /// </summary>
    public object StandardObject
    {
      get
      {
        return _groupAndInfoList;
      }
      set
      {
        // Throws InvalidCastException for anything that is not an ArrayList.
        _groupAndInfoList = (System.Collections.ArrayList)value;
        _objectList = ConvertToArrayObject(_groupAndInfoList);
      }
    } // end of public object StandardObject

    #endregion IPropertyViewObjectWrapper Members

    #region IPropertyViewObjectWrapperGenericDiffTree Members

    public PELTELOR.ElreVia.ProjectCompare.IDiffGenericNode GetTree(PELTELOR.ElreVia.ProjectCompare.IDiffGenericContentProviderBase provider, PELTELOR.ElreVia.ProjectCompare.IDiffGenericNode parent)
    {
      // Both lists empty means no access rights are configured, which the node reports as full
      // rights.
      if (_groupAndInfoList.Count == 0 && this._objectList.Count == 0)
      {
        return new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, "Not set. Full rights.", null);
      }
      PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.TitledDiffNode rightsNode = new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, "Rights are set.", null);
      for (int i = 0; i < _groupAndInfoList.Count; i++)
      {
        // Each entry is shown by its ToString text, in list order.
        rightsNode.AddChild(new VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, _groupAndInfoList[i].ToString(), null));
      }
      return rightsNode;
    }

    #endregion
  }

  #endregion UserManagementPropertyWrapper

  #region EnumPropertyWrapper

  /// <summary>
  /// Maps an enumeration selection, stored as a value name, display text or integer, to an index
  /// into two parallel lists: the original value names and their localized texts. An optional
  /// IConstantWithOptionalExpression can carry the selection.
  /// </summary>
  public class EnumPropertyWrapper : IPropertyViewObjectWrapper2,
                                     ILocalizablePropertyViewObjectWrapper, IPropertyViewObjectWrapperGenericDiffTree
  {
    /// <summary>
    /// Current selection index, 0 until set; GetTree uses it to index the localized list.
    /// </summary>
    int _nSelection;
    /// <summary>
    /// Set only through the StandardObject setter; when present, the StandardObject getter returns
    /// it instead of the bare index.
    /// </summary>
    IConstantWithOptionalExpression _constantWithOptionalExpression;
    /// <summary>
    /// Value names, index-aligned with _alLocalizedEnumValues; ArrayListObject exposes this list.
    /// </summary>
    ArrayList _alOriginalEnumValues = new ArrayList();
    /// <summary>
    /// Display texts at the same indices as the value names.
    /// </summary>
    ArrayList _alLocalizedEnumValues = new ArrayList();

    #region ctor
    /// <summary>
    /// Names and display texts are the same strings here, so both lookups in the setter match
    /// equally.
    /// </summary>
    public EnumPropertyWrapper(string[] stlEnumValues)
    {
      Debug.Assert(stlEnumValues != null);

      _alOriginalEnumValues.AddRange(stlEnumValues);
      _alLocalizedEnumValues.AddRange(stlEnumValues);
    }

    /// <summary>
    /// Builds the lists from enumInfo, dropping values that a dynamic visibility checker hides and,
    /// for Visu Light, three shape entries.
    /// </summary>
    public EnumPropertyWrapper(int iProjectHandle, Guid gdVisu, IEnumValueInformation enumInfo, bool bTargetVisuLight
                                 , IVisualElem visualElem, ITypeNodeTree owningDescriptionTree)
    {
      Debug.Assert(enumInfo != null);

      #region Find dynamic enum members

      IDynamicEnumMemberVisibilityChecker dynamicEnumMemberVisibilityChecker = null;
      string sDynamicEnumMemberVisibilityCheckerTypeGuid = null;
      // Only IEnumValueInformation2 can name a checker type; with older interfaces no filtering by
      // checker takes place.
      IEnumValueInformation2 enumInfo2 = enumInfo as IEnumValueInformation2;
      if (enumInfo2 != null)
      {
        sDynamicEnumMemberVisibilityCheckerTypeGuid = enumInfo2.DynamicEnumMemberVisibilityCheckerTypeGuid;
      }

      #region Create a new instance of IDynamicEnumMemberVisibilityChecker 

      string sMessage = null;
      string sCode = null;
      if (!string.IsNullOrEmpty(sDynamicEnumMemberVisibilityCheckerTypeGuid))
      {
        Guid handlerGuid = Guid.Empty;
        // A GUID that does not parse is reported below as an error, and construction continues
        // without a checker.
        if (Guid.TryParse(sDynamicEnumMemberVisibilityCheckerTypeGuid, out handlerGuid) == true)
        {
          // If no checker can be created for the GUID, an error message is prepared and the values
          // are listed unfiltered.
          dynamicEnumMemberVisibilityChecker = APEnvironment.TryCreateDynamicEnumMemberVisibilityChecker(handlerGuid);
          if (dynamicEnumMemberVisibilityChecker == null)
          {
            sMessage = string.Format(PELTELOR.ElreVia.VisualElem.Strings.NoIDynamicEnumMemberVisibilityChecker_Message, handlerGuid);
            sCode = PELTELOR.ElreVia.VisualElem.Strings.NoIDynamicEnumMemberVisibilityChecker_Message;
          }
        }
        else
        {
          // The text embeds the unparsable string and the attribute name.
          sMessage = string.Format(PELTELOR.ElreVia.VisualElem.Strings.NoGuid_Error, sDynamicEnumMemberVisibilityCheckerTypeGuid, "'DynamicEnumMemberVisibilityChecker'");
          sCode = "NoGuid_Error";
        }
      }

      #endregion Create a new instance of IDynamicEnumMemberVisibilityChecker 

      #region show localized error message

      if (!string.IsNullOrEmpty(sMessage))
      {
        // Errors are reported through the message service and do not stop construction.
        APEnvironment.MessageService.Error(sMessage, sCode);
      }

      #endregion show localized error message

      #region inform IDynamicEnumMemberVisibilityChecker about project and visu and tree

      if (dynamicEnumMemberVisibilityChecker != null)
      {
        // The checker is initialised with the project, visu, element and description tree before
        // any IsVisible call.
        dynamicEnumMemberVisibilityChecker.Initialize(iProjectHandle, gdVisu, visualElem, owningDescriptionTree);
      }

      #endregion inform IDynamicEnumMemberVisibilityChecker about project and visu and tree

      #endregion Find dynamic enum members

      // Filters each value and then appends its name and text together, so the two lists keep
      // equal length and matching indices.
      foreach (IEnumValue enumValue in enumInfo.EnumValues)
      {
        #region ask IDynamicEnumMemberVisibilityChecker if enum value is visible

        IEnumValue2 enumValue2 = enumValue as IEnumValue2;
        // A value is tested only if it has a non-empty visibility attribute and a checker exists;
        // all other values stay visible.
        if ((enumValue2 != null) &&
            (!string.IsNullOrEmpty(enumValue2.VisibilityAttributeValue))
            && (dynamicEnumMemberVisibilityChecker != null))
        {
          //do it this way to avoid changes for other fixed input enums
          if (dynamicEnumMemberVisibilityChecker.IsVisible(enumValue2.VisibilityAttributeValue) == false)
          {
            // Hidden values are left out, so indices count only the values that remain.
            continue;
          }
        }

        #endregion ask IDynamicEnumMemberVisibilityChecker if enum value is visible

        bool bSuppressEntry = false;
        // For Visu Light, entries with one of the three display text IDs below are dropped.
        if (bTargetVisuLight && enumValue.DisplayTextId != null)
        {
          // Einträge von Enumerationen mit den best. IDs werden nur nicht angezeigt für Visu Light
          if (enumValue.DisplayTextId == "TL_ElementProperties.RoundRectangle" ||
              enumValue.DisplayTextId == "TL_ElementProperties.BeziersCurve" ||
              enumValue.DisplayTextId == "TL_ElementProperties.Frame")
          {
            bSuppressEntry = true;
          }
        }

        if (!bSuppressEntry)
        {
          #region localize enum values

          string sLocalized = null;
          // Localization needs both a library ID and a display text ID.
          if (enumInfo.LibraryId != null && enumValue.DisplayTextId != null)
          {
            sLocalized = LocalizedProperties.Singleton.GetLocalizedName(enumInfo.LibraryId, enumValue.DisplayTextId);
          }
          // Falls back to the value name when there is no localized text.
          if (sLocalized == null)
          {
            sLocalized = enumValue.ValueName;
          }

          #endregion localize enum values

          // Both lists are appended together so they stay index-aligned.
          _alOriginalEnumValues.Add(enumValue.ValueName);
          _alLocalizedEnumValues.Add(sLocalized);
        }
      }
    }

    public IConstantWithOptionalExpression ConstantWithOptionalExpression
    {
      get { return _constantWithOptionalExpression; }
    }

    /// <summary>
    /// The caller must pass two arrays of equal length in matching order; lookups and GetTree rely
    /// on shared indices.
    /// </summary>
    public EnumPropertyWrapper(string[] stlOriginalEnumValues, string[] stlLocalizedEnumValues)
    {
      Debug.Assert(stlOriginalEnumValues != null);
      Debug.Assert(stlLocalizedEnumValues != null);

      _alOriginalEnumValues.AddRange(stlOriginalEnumValues);
      _alLocalizedEnumValues.AddRange(stlLocalizedEnumValues);
    }
    #endregion

    #region IPropertyViewObjectWrapper Members

    public object ConvertToStandardObject(ArrayList arrayObject)
    {
      // The element must not be null, because GetType is called on it next.
      object selectedValue = arrayObject[0];

      // Strings are looked up first among value names and then among display texts; IndexOf
      // returns the first match, so duplicates resolve to the lowest index.
      if (selectedValue.GetType() == typeof(string))
      {
        // first test the original value (ValueName)
        int nIndex = _alOriginalEnumValues.IndexOf(selectedValue);
        if (nIndex >= 0)
        {
          return nIndex;
        }

        // then test the localized value (Text)
        nIndex = _alLocalizedEnumValues.IndexOf(selectedValue);
        if (nIndex >= 0)
        {
          return nIndex;
        }
      }
      else
      {
        // Non-string values are taken as the index directly, with no range check.
        TypeSafeInteger tsInt = new TypeSafeInteger(selectedValue);
        return tsInt.AsInt;
      }

      // A string that matches neither list gives index 0.
      return 0;
    }

    public ArrayList ConvertToArrayObject(object standardObject)
    {
      // Always returns an empty list; the selection is not written back through this path.
      return new ArrayList();
    }

    public ArrayList ArrayListObject
    {
      get
      {
        // Exposes the value names as the choice list.
        return _alOriginalEnumValues;
      }

      // Assignments are ignored, so the choice list is fixed once constructed.
      set
      {
        // do nothing here
      }
    }

    public object StandardObject
    {
      get
      {
        // Writes the index into the held expression's Constant, replacing any name stored there,
        // and returns the expression.
        if (ConstantWithOptionalExpression != null)
        {
          ConstantWithOptionalExpression.Constant = (object)_nSelection;
          return ConstantWithOptionalExpression;
        }

        return _nSelection;
      }

      set
      {
        // the standardobject can be a IConstant...Expression
        if (value is IConstantWithOptionalExpression)
        {
          _constantWithOptionalExpression = value as IConstantWithOptionalExpression;

          // A non-string constant becomes the index, and the constant is replaced by that value
          // name. For example, Constant 2 sets _nSelection to 2, the constant becomes the third
          // name, and the string lookup below finds index 2 again unless an earlier entry has the
          // same name.
          if (((IConstantWithOptionalExpression)value).Constant.GetType() != typeof(string))
          {
            // or a Int
            TypeSafeInteger tsInt = new TypeSafeInteger(((IConstantWithOptionalExpression)value).Constant);
            _nSelection = tsInt.AsInt;

            // change the constant
            value = _alOriginalEnumValues[_nSelection];
            // The expression now holds the name rather than the number.
            ConstantWithOptionalExpression.Constant = value;
          }
          else
          {
            // or already a string
            value = ((IConstantWithOptionalExpression)value).Constant;
          }
        }

        // A string that is in neither list leaves _nSelection unchanged; a null value throws here.
        if (value.GetType() == typeof(string))
        {
          // first test the original value (ValueName)
          int nIndex = _alOriginalEnumValues.IndexOf(value);
          if (nIndex >= 0)
          {
            _nSelection = nIndex;
            return;
          }

          // then test the localized value (Text)
          nIndex = _alLocalizedEnumValues.IndexOf(value);
          if (nIndex >= 0)
          {
            _nSelection = nIndex;
            return;
          }
        }
        else
        {
          // Integer values become the index without a range check, which GetTree relies on.
          TypeSafeInteger tsInt = new TypeSafeInteger(value);
          _nSelection = tsInt.AsInt;
        }
      }

    }
    #endregion

    #region ILocalizablePropertyViewObjectWrapper Members

    public ArrayList LocalizedArrayListObject
    {
      get
      {
        // Localized texts, index-aligned with ArrayListObject.
        return _alLocalizedEnumValues;
      }
    }

    #endregion

    #region IPropertyViewObjectWrapperGenericDiffTree Members

    public PELTELOR.ElreVia.ProjectCompare.IDiffGenericNode GetTree(PELTELOR.ElreVia.ProjectCompare.IDiffGenericContentProviderBase provider, PELTELOR.ElreVia.ProjectCompare.IDiffGenericNode parent)
    {
      // Shows the localized text for the current index; an index outside the list throws
      // ArgumentOutOfRangeException.
      return new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, this._alLocalizedEnumValues[_nSelection].ToString(), null);
    }

    /// <summary>
    /// Only expression wrappers are reported as allowed; plain strings and integers return false
    /// here.
    /// </summary>
    public bool IsAllowedValueObject(object value)
    {
      if (value is IConstantWithOptionalExpression)
      {
        return true;
      }

      return false;
    }

    #endregion
  }

  #endregion
}
