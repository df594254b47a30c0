// Stand-in for the host platform: how a member of a generic object is duplicated.
using System;

namespace _3S.ElreVia.Core.Objects
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class DefaultDuplicationAttribute : Attribute
    {
        public DefaultDuplicationAttribute(DuplicationMethod method)
        {
            Method = method;
        }

        public DuplicationMethod Method { get; }
    }
}
