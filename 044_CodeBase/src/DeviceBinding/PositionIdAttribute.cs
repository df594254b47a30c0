using System;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// The position a message about the property points to: the parameter id and, for entries of
    /// a parameter list, the column offset.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class PositionIdAttribute : Attribute
    {
        public PositionIdAttribute(long parameterId)
        {
            ParameterId = parameterId;
        }

        public PositionIdAttribute(long parameterId, short offset)
        {
            ParameterId = parameterId;
            Offset = offset;
        }

        public long ParameterId { get; }

        public short? Offset { get; }
    }
}
