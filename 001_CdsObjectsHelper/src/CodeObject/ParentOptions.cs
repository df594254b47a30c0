using System;

namespace CodeObject
{
    /// <summary>
    /// Which objects a walk below a stub takes (<see cref="MetaObjectStubExtension.GetDescendants(_3S.ElreVia.Core.Objects.IMetaObjectStub, ParentOptions)"/>).
    /// Without either Select flag the walk enters the children of every object.
    /// </summary>
    [Flags]
    public enum ParentOptions
    {
        /// <summary>Enters the children of objects that are no application.</summary>
        SelectObjectChildren = 1,

        /// <summary>Enters the children of applications.</summary>
        SelectApplicationChildren = 1 << 1,

        /// <summary>The stub the walk starts from comes first.</summary>
        RecursiveBeginningFromRoot = 1 << 2,

        /// <summary>Leaves out the user's program: applications and what stands below them.</summary>
        IgnoreUserDefined = 1 << 3,

        /// <summary>Leaves out the objects the user cannot edit, hidden ones, and what stands below them.</summary>
        ExcludeReadOnly = 1 << 4,

        /// <summary>Enters the children of every object.</summary>
        All = SelectObjectChildren | SelectApplicationChildren,
    }
}
