// Stand-in for the host platform: the nodes whose values were changed in the property view, and their new values
// (one value a node, in the same order).
using System;
using System.Collections;

namespace PELTELOR.ElreVia.PropertyView
{
    public class PropertyViewModelEventArgs : EventArgs
    {
        public PropertyViewModelEventArgs(IPropertyViewNode[] nodes, ArrayList values)
        {
            Nodes = nodes;
            Values = values;
        }

        public IPropertyViewNode[] Nodes { get; }

        public ArrayList Values { get; }

        /// <summary>Whether the change is taken at once (not at the end of an edit).</summary>
        public bool ImmediateUpdate { get; set; }
    }

    public delegate void PropertyViewModelEventHandler(object sender, PropertyViewModelEventArgs e);
}
