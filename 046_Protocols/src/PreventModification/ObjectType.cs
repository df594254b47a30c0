namespace Protocols.PreventModification
{
    /// <summary>The kind of object an <see cref="IObjectService"/> keeps.</summary>
    public enum ObjectType
    {
        /// <summary>A global variable list.</summary>
        Gvl,

        /// <summary>A program; its declaration names it a PROGRAM.</summary>
        Program,

        /// <summary>A POU of the kind its declaration names.</summary>
        POU,
    }
}
