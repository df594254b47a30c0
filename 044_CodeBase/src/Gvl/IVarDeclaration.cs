namespace CodeBase.Gvl
{
    /// <summary>One declaration of a variable list: name, optional address, type and comment.</summary>
    public interface IVarDeclaration
    {
        string Name { get; }

        string Address { get; }

        string Type { get; }

        string Comment { get; }
    }
}
