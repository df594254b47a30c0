using System.Collections;
using System.Drawing;
using PELTELOR.ElreVia.VisualPaintCommands;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// The base of the element creators: a creator writes its settings into the members of a new element; the
    /// helpers write and read an element's members by their paths.
    /// </summary>
    public abstract class AbstractVisualElemCreator
    {
        protected abstract void SetVisualElementMembers(GenericVisualElem genericVisualElem);

        internal static void SetVisualElementMember(GenericVisualElem genericVisualElem, string stPath, object value)
        {
            genericVisualElem.GetVisualElemMember(stPath, true, null).Value = value;
        }

        /// <summary>Writes the text only where it was given.</summary>
        internal static void CheckAndSet(GenericVisualElem genericVisualElem, bool bSet, string stPath, string stValue)
        {
            if (bSet)
                SetVisualElementMember(genericVisualElem, stPath, stValue);
        }

        /// <summary>The member's number; 0 for a member that holds none.</summary>
        internal static int GetNumericVisualElementMemberValueAsInt(GenericVisualElem genericVisualElem, string stPath)
        {
            IVisualElemMember member = genericVisualElem.GetVisualElemMember(stPath, false, null);
            if (member == null || !TypeSafeInteger.IsNumeric(member.Value))
                return 0;
            return new TypeSafeInteger(member.Value).AsInt;
        }

        /// <summary>The member's value as text; null, and bFound not set, for a member that holds none.</summary>
        internal static string GetVisualElemStringMember2(GenericVisualElem genericVisualElem, string stPath, out bool bFound)
        {
            IVisualElemMember member = genericVisualElem.GetVisualElemMember(stPath, false, null);
            bFound = member != null && member.Value != null;
            return bFound ? member.Value.ToString() : null;
        }

        /// <summary>A color is stored as its ARGB value, as the color members hold it.</summary>
        internal static void SetColor(GenericVisualElem genericVisualElem, string stPath, Color color)
        {
            SetVisualElementMember(genericVisualElem, stPath, (uint)color.ToArgb());
        }

        /// <summary>A font with its color is stored as the list the font members hold.</summary>
        internal static void SetFont(GenericVisualElem genericVisualElem, string stPath, Font font, Color color)
        {
            SetVisualElementMember(genericVisualElem, stPath, FontArrayListHelper.CreateArrayListFont(new FontDescription(font.Name, (int)System.Math.Round(font.Size), font.Style, color, FontStyleFlags.FS_NORMAL)));
        }

        /// <summary>A font of the style is stored as a list holding it.</summary>
        internal static void SetFont(GenericVisualElem genericVisualElem, string stPath, INamedStyleFont font)
        {
            SetVisualElementMember(genericVisualElem, stPath, new ArrayList { font });
        }
    }
}
