using System;

namespace PELTELOR.ElreVia.VisualObject.CodeGenerationAlarmTableDefinition
{
    /// <summary>
    /// A font the generated code of an alarm table (or trace) declares once in its font array:
    /// two are the same font where name, size and style are.
    /// </summary>
    internal class AlarmFontDescription : IEquatable<AlarmFontDescription>
    {
        internal AlarmFontDescription(string stName, float fSize, int iStyle)
        {
            Name = stName;
            Size = fSize;
            Style = iStyle;
        }

        internal string Name { get; }

        internal float Size { get; }

        /// <summary>The runtime's font flags.</summary>
        internal int Style { get; }

        public bool Equals(AlarmFontDescription other)
        {
            return other != null && string.Equals(Name, other.Name) && Size == other.Size && Style == other.Style;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AlarmFontDescription);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode() ^ Size.GetHashCode() ^ Style;
        }
    }
}
