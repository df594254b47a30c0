// Stand-in for the host platform: the base of diff nodes that carry named attributes (the compare view marks nodes by
// them).
using System.Collections.Generic;

namespace PELTELOR.ElreVia.ProjectCompare
{
    public abstract class AttributedDiffNode
    {
        private readonly List<string> _attributes = new List<string>();

        public void AddAttribute(string stAttribute)
        {
            if (!_attributes.Contains(stAttribute))
            {
                _attributes.Add(stAttribute);
            }
        }
    }
}
