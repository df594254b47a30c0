/*
 * Adapts a font setting for the property view, holding it either as a named font taken from the
 * visualization style or as an explicit font description. Values arrive as an ArrayList, are
 * normalized by ConvertToStandardObject and are then stored by AssignStandardObject. Values
 * written back are wrapped in a new list that carries the current template color. The template
 * color is seeded from the initial font and later replaced through NotifyFontColorChanged from the
 * paired color wrapper, which in turn reads FontAsStored here.
 */
#region using

using System;
using System.Collections;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.ProjectCompare;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualStyles;

#endregion

namespace PELTELOR.ElreVia.VisualElem
{
    public class NamedFontPropertyWrapper : IPropertyViewObjectWrapper2, IPropertyViewObjectWrapperGenericDiffTree
    {
        private IVisualizationStyle _style;
        private ArrayList _objectList;
        /// <summary>
        /// At most one of _explicitFont and _namedFont is non-null; AssignStandardObject clears the
        /// other.
        /// </summary>
        private IFontDescription _explicitFont;
        private INamedFontDescription _namedFont; // an entry in the style
        private Object _templateColor; // necessary as tag in order to keep color between switch "font" to "named font"
        #region SC

        /// <summary>
        /// ArrayListObject must be assigned before the template color is read, because the color
        /// comes from the font it resolves; a null list throws in ConvertToStandardObject.
        /// </summary>
        public NamedFontPropertyWrapper(ArrayList al, IVisualizationStyle style)
        {
            if (style == null)
                throw new ArgumentNullException("style");

            _style = style;
            ArrayListObject = al;
            if (_namedFont != null)
                _templateColor = _namedFont.Color; // this will possibly be NamedStyleColor
            else
                _templateColor = _explicitFont.Color;
        }

        #endregion
        #region public methods

        public void NotifyFontColorChanged(FontDescriptionNamedColorPropertyWrapper fontWrapper)
        {
            if (fontWrapper == null)
                throw new ArgumentNullException("fontWrapper");

            // _templateColor is used in ConvertToArrayObject() and ConvertToStandardObject() as new tag for color; while _namedFont/_explicitFont is used as new import font config
            _templateColor = fontWrapper.ColorAsStored;
        }
        /// <summary>
        /// Prefers the named font; null only if neither font is set.
        /// </summary>
        public IFontDescription FontAsStored
        {
            get
            {
                if (_namedFont != null)
                    return _namedFont;
                return _explicitFont;
            }
        }

        #endregion
        #region IPropertyViewObjectWrapper2 Member

        public bool IsAllowedValueObject(Object value)
        {
            return value is INamedFontDescription || value is IFontDescription;
        }

        public ArrayList ArrayListObject
        {
            get { return _objectList; }
            set
            {
                _objectList = value;
                AssignStandardObject(ConvertToStandardObject(value));
            }
        }
        public object StandardObject
        {
            get
            {
                if (_namedFont != null)
                    return _namedFont;
                return _explicitFont;
            }
            set
            {
                AssignStandardObject(value);
                _objectList = ConvertToArrayObject(value);
            }
        }

        public object ConvertToStandardObject(ArrayList arrayObject)
        {
            if (arrayObject == null)
                throw new ArgumentNullException("arrayObject");
            if (arrayObject.Count < 1)
                throw new ArgumentException("ArrayList with at least one entry expected", "arrayObject");

            // Checks run in order: a font configuration list first, then a named font, then any
            // font description, and finally the default font for anything else.
            if (FontArrayListHelper.IsArrayListFontConfiguration(arrayObject))
                return FontArrayListHelper.CreateFontDescription(arrayObject);

            if (arrayObject[0] is INamedFontDescription)
            {
                INamedFontDescription namedFont = (INamedFontDescription)arrayObject[0];

                IVisualizationStyleEntry fontEntry;
                // If the style still has a Font entry under the named font's identifier, a fresh
                // NamedStyleFont is built from that entry while keeping the named font's own
                // color; otherwise the named font is returned as given.
                if (_style.TryGetEntry(namedFont.Identifier, out fontEntry) &&
                    fontEntry.Type == VisualizationStyleEntryType.Font)
                {
                    IVisualizationStyleFont namedStyleFont = (IVisualizationStyleFont)fontEntry.Value;
                    return new NamedStyleFont(fontEntry, namedFont.Color); // named property updated
                }

                return namedFont;
            }

            if (arrayObject[0] is IFontDescription)
                return arrayObject[0];

            return FontDescription.DefaultFont; //#28350: "Font.Default" is no IFontDescription
        }

        /// <summary>
        /// A null or unrecognized value yields a list built from the default font by the helper,
        /// without the template color.
        /// </summary>
        public ArrayList ConvertToArrayObject(object standardObject)
        {
            ArrayList arrayListFont = new ArrayList();
            if (standardObject is INamedFontDescription)
            {
                // The template color replaces the font's color, so switching between named and
                // explicit font keeps the last chosen color.
                arrayListFont.Add(new NamedStyleFont((INamedFontDescription)standardObject, _templateColor));
            }
            else if (standardObject is IFontDescription)
            {
                IFontDescription fon = new FontDescription((IFontDescription)standardObject, _templateColor);
                // DoubleFontSize is copied only when both the source and the copy implement
                // IFontDescription3.
                if (standardObject is IFontDescription3 && fon is IFontDescription3)
                {
                    ((IFontDescription3)fon).DoubleFontSize = ((IFontDescription3)standardObject).DoubleFontSize;
                }
                arrayListFont.Add(fon);
            }
            else
            {
                return FontArrayListHelper.CreateArrayListFont(FontDescription.DefaultFont);
            }
            return arrayListFont;
        }


        /// <summary>
        /// Assigns the standard object in property field and updates the named or explicit font objects.
        /// </summary>
        /// <param name="stdobject">The standard object.</param>
        private void AssignStandardObject(object stdobject)
        {
            // A value that is neither font type fails the debug assertion and then the cast; null
            // leaves both fields null.
            if (stdobject is INamedFontDescription)
            {
                _namedFont = (INamedFontDescription)stdobject;
                _explicitFont = null;
                return;
            }
            Debug.Assert(stdobject is IFontDescription, "stdobject is IFontDescription");
            _explicitFont = (IFontDescription)stdobject;
            _namedFont = null;
        }
        public IDiffGenericNode GetTree(IDiffGenericContentProviderBase provider, IDiffGenericNode parent)
        {
            // Both fields are passed, and the unset one is null.
            return new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.FontDescEditableDiffNode(provider, null, _explicitFont, _namedFont, null);
        }
        #endregion
    }
}
