#region using

using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.ProjectCompare;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualStyles;

#endregion

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Provides editing of a "VisualStyles" color expression.
    /// </summary>
    public class NamedColorPropertyWrapper : IPropertyViewObjectWrapper2, IPropertyViewObjectWrapperGenericDiffTree
    {
        private ArrayList _objectList;
        private object[] _namedColor;
        private Color? _color;
        private IVisualizationStyle _style;

        #region Initializing

        public NamedColorPropertyWrapper(ArrayList al, IVisualizationStyle style)
        {
            if (style == null)
                throw new ArgumentNullException("style");

            _style = style;
            // Goes through the setter, which throws on null and fills the color fields.
            ArrayListObject = al;
        }

        #endregion
        #region IPropertyViewObjectWrapper2 Member

        /// <summary>
        /// Sets and gets the color as a <see cref="System.Collections.ArrayList"/>
        /// </summary>
        /// <value></value>
        public ArrayList ArrayListObject
        {
            get { return _objectList; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("ArrayListObject");
                _objectList = value;
                AssignStandardObject(ConvertToStandardObject(value));
            }
        }

        private void AssignStandardObject(object value)
        {
            // 2020-08-19 &#291746; allow "explicitly" set colors: not named colors any more
            if (value is Color)
            {
                _color = (Color)value;
                _namedColor = null;
                return;
            }
            // A raw uint tag is turned into an ARGB color, so it is stored as explicit.
            if (value is UInt32)
            {
                TypeSafeInteger tagValue = new TypeSafeInteger(value);
                _color = Color.FromArgb(tagValue.AsInt);
                _namedColor = null;
                return;
            }
            // else:
            _namedColor = (object[])value;
            _color = null;
        }

        /// <summary>
        /// Gets or sets the color value.
        /// </summary>
        /// <value>Object must be (uint) as returned by IPropertyViewObjectWrapper.GetColor() or 
        /// an array list with two string field: the two parts of the result as it is returned by 
        /// IPropertyViewObjectWrapper.GetColor().</value>
        public object StandardObject
        {
            get
            {
                if (_namedColor != null)
                    return _namedColor;
                return _color;
            }
            set
            {
                AssignStandardObject(value);
                _objectList = ConvertToArrayObject(value);
            }
        }
        /// <summary>
        /// Supports changing a color value with IPropertyViewObjectWrapper AND VISU styles in the style object
        /// </summary>
        /// <param name="arrayObject">The input.</param>
        /// <returns>object; tag values (uint) are converted to colors, named colors to an array of two entries</returns>
        public Object ConvertToStandardObject(ArrayList arrayObject)
        {
            if (arrayObject == null)
                throw new ArgumentNullException("arrayObject");
            if (arrayObject.Count < 1)
                throw new ArgumentException("ArrayList with at least one entry expected", "arrayObject");

            // 2020-08-19 #291741 Allow the usage of explicit colors also
            if (arrayObject[0] is UInt32)
            {
                // The cast goes through int so that ARGB values above 0x7FFFFFFF keep their bits,
                // for example 0xFF000000 becomes -16777216 (opaque black).
                return System.Drawing.Color.FromArgb((int)(UInt32)arrayObject[0]);
            }
            Debug.Assert(arrayObject[0] is INamedStyleColor);
            INamedStyleColor namedColor = (INamedStyleColor)arrayObject[0];
            return GetNamedColor(namedColor, _style);
        }

        /// <summary>
        /// Gets the named color.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <param name="style">The style.</param>
        /// <returns>array of two entries - see IPropertyViewObjectWrapper::GetColor()</returns>
        public static Object[] GetNamedColor(INamedStyleColor color, IVisualizationStyle style)
        {
            Debug.Assert(color != null);
            Debug.Assert(style != null);

            IVisualizationStyleEntry entry;
            // A name still present in the style as a color takes the style's current value and
            // localized key; otherwise the stored color is kept and the canonical name doubles as
            // the display name.
            if (style.TryGetEntry(color.CanonicalName, out entry) &&
                entry.Type == VisualizationStyleEntryType.Color)
                // updated named color:
                return NamedColorHelper.CreateNamedColor((Color)entry.Value, entry.Key, entry.LocalizedKey);
            return NamedColorHelper.CreateNamedColor(color.OriginalColor, color.CanonicalName, color.CanonicalName);
        }
        public ArrayList ConvertToArrayObject(object standardObject)
        {
            if (standardObject == null)
                throw new ArgumentNullException("standardObject");

            ArrayList arrayListColor = new ArrayList();
            if (standardObject is System.Drawing.Color)
            {
                // Stored as uint, the same form that ConvertToStandardObject reads back.
                standardObject = (uint)((System.Drawing.Color)standardObject).ToArgb();
            }
            else if (!(standardObject is uint))
            {
                Debug.Assert(NamedColorHelper.IsNamedColor(standardObject));
                object[] strCol = (object[])standardObject;
                standardObject = new NamedStyleColor(NamedColorHelper.GetColor(strCol),
                    NamedColorHelper.GetCanonicalName(strCol));
            }

            arrayListColor.Add(standardObject);
            return arrayListColor;
        }

        /// <summary>
        /// Determines whether this instance [can convert from] the object of type specified; else <c>false</c>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public bool IsAllowedValueObject(Object value)
        {
            //cannot handle "named font" or UInt32: you cannot decide which it is...
            return NamedColorHelper.IsNamedColor(value) || value is System.Drawing.Color;
        }

        #endregion

        #region Member access -- IColorWrapper

        /// <summary>
        /// Returns the converted value as stored in property object for ITraceData->SetColorConfig()
        /// </summary>
        /// <value></value>
        public object ColorAsStored
        {
            get
            {
                if (_namedColor != null)
                    return GetNamedStyleColor(_namedColor);
                return _color;
            }
        }
        #endregion

        internal static INamedStyleColor GetNamedStyleColor(object[] namedColor)
        {
            if (namedColor != null)
            {
                return new NamedStyleColor(
                    NamedColorHelper.GetColor(namedColor),
                    NamedColorHelper.GetCanonicalName(namedColor)
                    );
            }
            return null;
        }

        public IDiffGenericNode GetTree(IDiffGenericContentProviderBase provider, IDiffGenericNode parent)
        {
            // Black is only a placeholder when the color is named.
            return new PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes.ColorEditableDiffNode(provider,
                   _color ?? Color.Black, VisualElem.Trace.Compare.ConfigurationEntry.Undefined,
                   GetNamedStyleColor(_namedColor), VisualElem.Trace.Compare.ConfigurationEntry.Undefined, null);
        }
    }
}
