using Protocols.PreventModification;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// The protection of the user's programs the wizard creates (UserPrg, StartPrg): they keep
    /// their place and name; their code is the user's.
    /// </summary>
    internal static class UserPousPrgProperty
    {
        public const ModificationOption PreventModificationOption = ModificationOption.ObjectStructure;
    }
}
