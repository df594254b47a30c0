using Protocols.PreventModification;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// The protection of the MainPrg POU the wizard creates: it keeps its place and name and its
    /// code is the product's (the MainPrg overrides lift it when the user unlocks MainPrg).
    /// </summary>
    internal static class MainPrgPouProperty
    {
        public const ModificationOption PreventModificationOption = ModificationOption.Locked;
    }
}
