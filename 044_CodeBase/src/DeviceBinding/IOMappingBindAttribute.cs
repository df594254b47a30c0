using System;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// Names the parameters that hold a module's I/O channels: the first one's id and the number
    /// (or last id) after it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class IOMappingBindAttribute : Attribute
    {
        public IOMappingBindAttribute(long firstId, long searchRange)
        {
            FirstId = firstId;
            SearchRange = searchRange;
        }

        public long FirstId { get; }

        public long SearchRange { get; }
    }

    /// <summary>
    /// Marks an I/O mapping binding whose bit sub-elements are not loaded as mappings of their own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class DontLoadBitSubelementMappingAttribute : Attribute
    {
    }
}
