// Stand-in for the host platform: the always-mapping flag of a channel, and the variables mapped
// to a channel.
using System.Collections;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public partial class Parameter : IParameter15
    {
        public bool AlwaysMapping { get; set; }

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

        private sealed class VariableMappingList : IVariableMappingCollection
        {
            private readonly List<VariableMapping> _mappings = new List<VariableMapping>();

            public int Count => _mappings.Count;

            public void AddMapping(string stVariable, bool bCreateVariable)
            {
                _mappings.Add(new VariableMapping(stVariable, bCreateVariable));
            }

            public IEnumerator GetEnumerator() => _mappings.GetEnumerator();
        }

        private sealed class VariableMapping : IVariableMapping2
        {
            internal VariableMapping(string variable, bool createVariable)
            {
                Variable = variable;
                CreateVariable = createVariable;
            }

            public string Variable { get; }

            public bool CreateVariable { get; }
        }
    }
}
