namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A complex input of a visual element, handled by an input function block.</summary>
    public interface IComplexInput
    {
        /// <summary>The name of the function block type that implements the input.</summary>
        string ImplementationName { get; }

        /// <summary>The input's name.</summary>
        string Name { get; }

        /// <summary>The input's settings, as a type tree.</summary>
        ITypeNodeTree DescriptionTree { get; }
    }

    /// <summary>A complex input whose settings are members, found by their type node's number.</summary>
    public interface IComplexInput2 : IComplexInput
    {
        /// <summary>The member of the type node of that CRC id number, or null.</summary>
        IVisualElemMember GetVisualElemMember(long lCRCIdNumber);
    }

    /// <summary>A complex input whose name can be shown in the user's language.</summary>
    public interface IComplexInput3 : IComplexInput2
    {
        string LocalizedName { get; }
    }

    /// <summary>
    /// Written from its caller (036's VisualEditor, which selects the property node of a source position in a
    /// complex input): a complex input whose members have property nodes of their own.
    /// </summary>
    public interface IComplexInput4 : IComplexInput3
    {
        /// <summary>The property node of the member of the type node of that CRC id number, or null.</summary>
        PELTELOR.ElreVia.PropertyView.IPropertyViewNode GetPropertyViewNode(long lCRCIdNumber);
    }
}
