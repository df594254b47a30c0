using System;

namespace Protocols.PreventModification
{
    /// <summary>
    /// The modifications the guard prevents for an object; the values combine bitwise.
    /// </summary>
    [Flags]
    public enum ModificationOption
    {
        None = 0,

        /// <summary>Renaming the object.</summary>
        Rename = 0x01,

        /// <summary>Deleting the object.</summary>
        Delete = 0x02,

        /// <summary>Changing the object's implementation.</summary>
        Implementation = 0x04,

        /// <summary>Changing the object as a user object.</summary>
        UserObject = 0x08,

        /// <summary>Changing the object through the device repository.</summary>
        DeviceRepository = 0x10,

        /// <summary>Changing the object through the IEC tasks.</summary>
        IecTask = 0x20,

        /// <summary>Changing the object through the library manager.</summary>
        LibMan = 0x40,

        /// <summary>The object is not shown to the user.</summary>
        Hidden = 0x80,

        /// <summary>The object keeps its place and name in the project.</summary>
        ObjectStructure = Rename | Delete,

        /// <summary>Every modification.</summary>
        All = ObjectStructure | Implementation | UserObject | DeviceRepository | IecTask | LibMan,

        /// <summary>A system object the user may not modify.</summary>
        Locked = All,

        /// <summary>An object service creates its object where it is missing.</summary>
        CreateObjectFile = 0x100,

        /// <summary>An object service finds its object by its mark only, not by its name.</summary>
        UpdateObjectByAttributeMark = 0x200,

        /// <summary>An object service guards its objects against every modification.</summary>
        BlockObjectModification = 0x400,

        /// <summary>Changing the object's properties while online (053's integrated-I/O GVL names it; number chosen, the next free bit).</summary>
        ModifyPropertiesRuntime = 0x800,

        /// <summary>The former protocol's name of every modification (048's legacy POU overrides name it).</summary>
        DisableAllCommands = All,

        /// <summary>The former protocol's name of deleting the object (048's legacy MainPrg override names it).</summary>
        DisableDeleteInNavigator = Delete,

        /// <summary>The protection 048's MainPrg override lifts when the option unlocks MainPrg: every modification a locked object forbids.</summary>
        Protected = Locked,

        /// <summary>Older projects' object property: the object's modification is protected (048's legacy special-variables overrides; number chosen, the next free bit).</summary>
        ModificationProtected = 0x1000,

        /// <summary>Older projects' object property: any modification is protected (number chosen, the next free bit).</summary>
        AnyModificationProtected = 0x2000,
    }
}
