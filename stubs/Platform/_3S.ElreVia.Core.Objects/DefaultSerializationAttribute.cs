// Stand-in for the host platform: the name a member of a generic object is persisted under.
using System;

namespace _3S.ElreVia.Core.Objects
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class DefaultSerializationAttribute : Attribute
    {
        public DefaultSerializationAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
