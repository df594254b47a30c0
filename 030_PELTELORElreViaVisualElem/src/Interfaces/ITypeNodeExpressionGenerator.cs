namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>Writes the access expression of a type node: the prefix, then the names of the node and its parents up to (not including) the node of the named type.</summary>
    public interface ITypeNodeExpressionGenerator
    {
        /// <summary>What the expression starts with (an instance's name).</summary>
        string Prefix { get; set; }

        /// <summary>The type name of the parent node where the path starts below.</summary>
        string GenerateUpToTypeName { get; set; }

        /// <summary>The node whose expression is written.</summary>
        ITypeNode Node { get; set; }

        /// <summary>The expression: Prefix.parent.node (array elements as [index]).</summary>
        string Expression { get; }
    }
}
