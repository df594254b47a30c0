// Stand-in for the host platform: a channel parameter is an IParameter15, and a parameter can be copied.
using System.Collections;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public partial class Parameter : IParameter15
    {
        /// <summary>A copy with copies of the sub-elements.</summary>
        internal Parameter CloneParameter()
        {
            var copy = (Parameter)MemberwiseClone();
            if (SubElements is DataElementCollection elements)
            {
                var copies = new DataElementCollection();
                foreach (IDataElement element in elements)
                {
                    copies.Add(element is Parameter own ? own.CloneParameter() : element);
                }
                copy.SubElements = copies;
            }
            return copy;
        }
    }
}
