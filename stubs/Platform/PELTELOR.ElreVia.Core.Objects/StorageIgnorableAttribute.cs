// Stand-in for the host platform: marks a stored member that an older reader may skip.
using System;

namespace PELTELOR.ElreVia.Core.Objects
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class StorageIgnorableAttribute : Attribute
    {
    }
}
