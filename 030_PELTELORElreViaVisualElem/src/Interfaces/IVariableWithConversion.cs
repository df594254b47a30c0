namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>An element member's value that is a variable read through a conversion (a unit form).</summary>
    public interface IVariableWithConversion
    {
        string Variable { get; set; }

        /// <summary>The conversion's text, or empty.</summary>
        string Conversion { get; set; }
    }

    /// <summary>An element member's value that is a constant, optionally given by an expression.</summary>
    public interface IConstantWithOptionalExpression
    {
        /// <summary>The expression's text, or empty.</summary>
        string Expression { get; set; }

        /// <summary>The constant: a number, or the name of an enumeration's value.</summary>
        object Constant { get; set; }
    }
}
