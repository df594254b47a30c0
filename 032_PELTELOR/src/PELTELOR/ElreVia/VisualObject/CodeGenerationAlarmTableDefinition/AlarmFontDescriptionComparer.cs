using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGenerationAlarmTableDefinition
{
    /// <summary>Orders fonts by name, then size, then style, so a font's index in the generated array is stable.</summary>
    internal sealed class AlarmFontDescriptionComparer : IComparer<AlarmFontDescription>
    {
        internal static readonly AlarmFontDescriptionComparer Instance = new AlarmFontDescriptionComparer();

        public int Compare(AlarmFontDescription x, AlarmFontDescription y)
        {
            int iResult = string.CompareOrdinal(x.Name, y.Name);
            if (iResult == 0)
                iResult = x.Size.CompareTo(y.Size);
            if (iResult == 0)
                iResult = x.Style.CompareTo(y.Style);
            return iResult;
        }
    }
}
