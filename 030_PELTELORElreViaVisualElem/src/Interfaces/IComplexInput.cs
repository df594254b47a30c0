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
}
