/*
 * Lifts the rename lock on a POU object named exactly "MainPrg" when
 * ConfigurationOptions.UnlockMainPrg is on. IsMatch selects the object, and Override clears only
 * the PreventRenaming flag.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.POUObject;
using Protocols.PreventModification;
using Evsatro.Utilities;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Provider class for overriding the prevent modification properties.
    /// </summary>
    [TypeGuid("{f4b4c17e-b423-4217-90ea-ba7272a9d314}")]
    class MainPrgOverridePreventModificationProperty : IOverridePreventModificationProperty
    {
        public bool IsMatch(IMetaObjectStub stub)
        {
            // The name comparison is ordinal and case-sensitive, so "mainprg" does not match.
            if (typeof(IPOUObject).IsAssignableFrom(stub.ObjectType)
                && stub.Name == "MainPrg")
            {
                return true;
            }

            return false;
        }

        public ModificationOption Override(ModificationOption original)
        {
            if (!ConfigurationOptions.UnlockMainPrg.Value)
            {
                return original;
            }

            // The bitwise AND with the complement clears only PreventRenaming and leaves every
            // other flag in the original value as it was.
            return original & ~ModificationOption.PreventRenaming;
        }
    }
}
