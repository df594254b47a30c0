using System;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Names the first parameter of a binding's list entries, the column of the entry's variable
    /// and the number of columns.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class PointAttribute : Attribute
    {
        /// <summary>
        /// Names only the first parameter of the entries; offset and columns stay 0.
        /// </summary>
        public PointAttribute(long firstParameterId)
        {
            FirstParameterId = firstParameterId;
        }

        public PointAttribute(long firstParameterId, short variableOffset, short columns)
        {
            FirstParameterId = firstParameterId;
            VariableOffset = variableOffset;
            Columns = columns;
        }

        public long FirstParameterId { get; }

        public short VariableOffset { get; }

        public short Columns { get; }
    }
}
