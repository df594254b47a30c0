// Stand-in for the host platform: the base of objects whose members are persisted through their attributes.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public abstract class GenericObject2 : ICloneable, IComparable
    {
        /// <summary>A copy of the object with the same member values.</summary>
        public virtual object Clone() => MemberwiseClone();

        /// <summary>0 for the same object, otherwise the order of the two objects' type names (1 for another object of the same type or a null).</summary>
        public virtual int CompareTo(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return 0;
            }
            int order = obj == null ? 1 : string.CompareOrdinal(GetType().FullName, obj.GetType().FullName);
            return order != 0 ? order : 1;
        }
    }
}
