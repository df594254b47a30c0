/*
 * Adapts the color part of a font description for the property view, which edits it as a color
 * while the stored value is a font. The incoming ArrayList holds one IFontDescription, and its
 * color is turned into either an explicit Color or a two-entry named color array resolved against
 * the visualization style. Writing a color goes the other way: a new font description is built
 * from the current font template with the color attached. NotifyFontChanged from a
 * NamedFontPropertyWrapper keeps that template current, and that wrapper in turn reads
 * ColorAsStored from this class. GetTree builds the node for the compare tree.
 */
using System;
using System.Collections;
using System.Drawing;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.ProjectCompare;

namespace PELTELOR.ElreVia.VisualElem
{
    public class FontDescriptionNamedColorPropertyWrapper : IPropertyViewObjectWrapper2, IPropertyViewObjectWrapperGenericDiffTree
    {
        private ArrayList _objectList;
        /// <summary>
        /// At most one of _namedColor and _explictColor holds a value; AssignStandardObject clears
        /// the other.
        /// </summary>
        private object[] _namedColor;
        private Color? _explictColor;
        /// <summary>
        /// Font whose properties are copied whenever a new color is written back.
        /// </summary>
        private IFontDescription _fontTemplate;
        private IVisualizationStyle _style;

        #region Init

        public FontDescriptionNamedColorPropertyWrapper(ArrayList al, IVisualizationStyle style)
        {
            if (al == null) throw new ArgumentNullException("al");
            if (style == null) throw new ArgumentNullException("style");

            // Only a single-entry list holding an IFontDescription supplies a template; an empty
            // list, several entries or another type fall back to the default font.
            if (al.Count == 1 && al[0] is IFontDescription)
                _fontTemplate = (IFontDescription)al[0];
            else
                _fontTemplate = FontDescription.DefaultFont; // no existing config

            // _style must be set before ArrayListObject, because the setter resolves named colors
            // against it.
            _style = style;
            ArrayListObject = al;
        }
        #endregion
        #region public methods

        /// <summary>
        /// Replaces the template font, so colors written after this call are attached to the font
        /// the font wrapper currently holds; a null wrapper throws.
        /// </summary>
        public void NotifyFontChanged(NamedFontPropertyWrapper fontWrapper)
        {
            if (fontWrapper == null)
                throw new ArgumentNullException("fontWrapper");

            // remind _fontTemplate (used in ConvertToArrayObject() and ConvertToStandardObject() as new tag for color) 
            // to switch of IVisualizationStyleFont on checkboxes in the NamedColorPopup
            _fontTemplate = fontWrapper.FontAsStored;
        }

        public Object ColorAsStored
        {
            get
            {
                // A named color is returned as a NamedStyleColor rebuilt from the array's color
                // and canonical name; otherwise the nullable explicit color is returned, which is
                // null when nothing was assigned.
                if (_namedColor != null)
                    return new NamedStyleColor(NamedColorHelper.GetColor(_namedColor),
                                               NamedColorHelper.GetCanonicalName(_namedColor));
                else
                    return _explictColor;
            }
        }
        #endregion
        #region IPropertyViewObjectWrapper2 Member

        public bool IsAllowedValueObject(Object value)
        {
            return value is Color || NamedColorHelper.IsNamedColor(value);
        }

        public ArrayList ArrayListObject
        {
            get { return _objectList; }
            // Setting the list also recomputes the color from it; the list itself is kept as
            // given.
            set
            {
                _objectList = value;
                AssignStandardObject(ConvertToStandardObject(value));
            }
        }

        /// <summary>
        /// Any value that is not a Color is cast to object[], so a non-array value throws
        /// InvalidCastException; null leaves both fields null.
        /// </summary>
        private void AssignStandardObject(object value)
        {
            // allow "explicitly" set colors: not named colors any more
            if (value is Color)
            {
                _explictColor = (Color)value;
                _namedColor = null;
                return;
            }
            _namedColor = (object[])value;
            _explictColor = null;
        }

        public object StandardObject
        {
            get
            {
                if (_namedColor != null)
                    return _namedColor;

                return _explictColor;
            }
            set
            {
                AssignStandardObject(value);
                // The fields are updated first, then the list is rebuilt from the value and the
                // current font template.
                _objectList = ConvertToArrayObject(value);
            }
        }
        /// <summary>
        /// Supports changing a color value with IPropertyViewObjectWrapper AND VISU styles in the style object
        /// </summary>
        /// <param name="arrayObject">The input.</param>
        /// <returns>object; an explicit color or a named color as an array of two entries</returns>
        public Object ConvertToStandardObject(ArrayList arrayObject)
        {
            // Example: a font whose color is an INamedStyleColor found in the style as a Color
            // entry yields that entry's current color, key and localized key; if the style lacks
            // it, the color's original value and canonical name are used for both names.
            if (arrayObject.Count == 1 && arrayObject[0] is IFontDescription)
            {
                IFontDescription fontDescr = (IFontDescription)arrayObject[0];
				
                // We don't know, if this is a named color
                INamedStyleColor namedColor = fontDescr.Color as INamedStyleColor;
                if (namedColor != null)
                {
                    return NamedColorPropertyWrapper.GetNamedColor(namedColor, _style);
                }
                // Any non-named color is unboxed as Color; list contents other than a single font
                // description give black.
                return (Color)fontDescr.Color;
            }
            return Color.Black;
        }

        public ArrayList ConvertToArrayObject(object standardObject)
        {
            // Null is rejected; a Color is attached directly, and anything else is expected to be
            // a named color array, which becomes a NamedStyleColor first.
            if (standardObject == null)
                throw new ArgumentNullException("standardObject");

            ArrayList arrayListFontDesc = new ArrayList();
            if (standardObject is Color)
            {
                standardObject = CreateFontDescFromTemplate((Color)standardObject);
            }
            else
            {
                System.Diagnostics.Debug.Assert(NamedColorHelper.IsNamedColor(standardObject));
                object[] strCol = (object[])standardObject;
                standardObject = CreateFontDescFromTemplate(new NamedStyleColor(NamedColorHelper.GetColor(strCol), NamedColorHelper.GetCanonicalName(strCol)));

            }

            // The result always holds exactly one font description.
            arrayListFontDesc.Add(standardObject);
            return arrayListFontDesc;
        }

        /// <summary>
        /// Create a new font description instance based on the template and apply the "named color" to it.
        /// <para>The template may contain a named font, which is e.g. identified by "DIALOG"
        /// -&gt; apply the "named color" in "named color editor" to this font -&gt;
        /// after save the file contains DIALOG1, DIALOG_COL1
        /// </para>
        /// </summary>
        private IFontDescription CreateFontDescFromTemplate(Object newColor)
        {
            // A named font template stays a NamedStyleFont so its style reference is kept;
            // otherwise a plain FontDescription copy is made.
            if (_fontTemplate is INamedFontDescription)
                return new NamedStyleFont((INamedFontDescription)_fontTemplate, newColor);

            return new FontDescription(_fontTemplate, newColor);
        }

        #endregion   
        public IDiffGenericNode GetTree(IDiffGenericContentProviderBase provider, IDiffGenericNode parent)
        {
            // Only a single font description becomes a color node; a named color is passed as the
            // node's named value with black as placeholder color, and an explicit color is passed
            // as the color itself.
            if (_objectList.Count == 1 && _objectList[0] is INamedFontDescription)
            {
                INamedFontDescription arrayObj = (_objectList[0] as INamedFontDescription);
                VisualElem.Trace.Compare.ConfigurationEntry optionsType = VisualElem.Trace.Compare.ConfigurationEntry.Undefined;
                if (arrayObj.Color is INamedStyleColor)
                {
                    return new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.ColorEditableDiffNode(provider, Color.Black, optionsType, (INamedStyleColor)arrayObj.Color, optionsType, null);
                }
                else
                {
                    return new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.ColorEditableDiffNode(provider, (Color)arrayObj.Color, optionsType, null, optionsType, null);
                }
            }
            else if (_objectList.Count == 1 && _objectList[0] is IFontDescription)
            {
                IFontDescription arrayObj = (_objectList[0] as IFontDescription);
                VisualElem.Trace.Compare.ConfigurationEntry optionsType = VisualElem.Trace.Compare.ConfigurationEntry.Undefined;
                if (arrayObj.Color is INamedStyleColor)
                {
                    return new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.ColorEditableDiffNode(provider, Color.Black, optionsType, (INamedStyleColor)arrayObj.Color, optionsType, null);
                }
                else
                {
                    return new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.ColorEditableDiffNode(provider, (Color)arrayObj.Color, optionsType, null, optionsType, null);
                }
            }
            // Any other list content yields a titled placeholder node.
            return new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.TitledDiffNode(provider, "Should not happen", null);
        }
    }
}
