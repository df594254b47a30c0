// Stand-in for the host platform: an SFC implementation of a POU: its steps, transitions and jumps
// in chart order.
namespace _3S.ElreVia.SFCObject
{
    public interface ISFCImplementationObject : _3S.ElreVia.ImplementationObject.IImplementationObject
    {
        /// <summary>Declares the chart's implicit flag variables with their defaults.</summary>
        void AddCategoriesAndAttributes();

        System.Collections.Generic.IList<ISFCElement> Elements { get; }
    }

    /// <summary>A step (with its actions), a transition (with its condition) or a jump (with its target).</summary>
    public interface ISFCElement
    {
        string Kind { get; }

        string Name { get; set; }

        bool Initial { get; set; }

        /// <summary>A transition's condition, a jump's target step.</summary>
        string Text { get; set; }

        System.Collections.Generic.IList<string> Actions { get; }
    }
}
