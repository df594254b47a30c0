using System;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// A stored integer of whatever integral type it was boxed as (configurations hold sizes,
    /// flags and colors as int, uint, byte and so on), read as the type the caller needs. The bits
    /// are kept, so a uint color above int.MaxValue reads as the negative int Color.FromArgb takes.
    /// </summary>
    internal struct TypeSafeInteger
    {
        private readonly long _lValue;

        public TypeSafeInteger(object value)
        {
            if (!IsNumeric(value))
                throw new ArgumentException("No integer value", "value");
            _lValue = value is ulong ? unchecked((long)(ulong)value) : Convert.ToInt64(value);
        }

        public int AsInt
        {
            get { return unchecked((int)_lValue); }
        }

        public uint AsUInt
        {
            get { return unchecked((uint)_lValue); }
        }

        public byte AsByte
        {
            get { return unchecked((byte)_lValue); }
        }

        /// <summary>Whether the value is a boxed integer of an integral type.</summary>
        public static bool IsNumeric(object value)
        {
            return value is sbyte || value is byte || value is short || value is ushort
                || value is int || value is uint || value is long || value is ulong;
        }
    }
}
