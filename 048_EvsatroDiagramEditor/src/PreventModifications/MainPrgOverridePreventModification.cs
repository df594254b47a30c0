/*
 * Decides whether the main program's modification protection is overridden. IsMatch accepts only
 * non-null stubs that ProjectProgramming recognizes as the main program. Override always returns
 * Locked unless the UnlockMainPrg option is on, and then returns the incoming option with only the
 * Protected flag cleared.
 */
using Evsatro.Utilities;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Protocols.PreventModification;

namespace Evsatro.DiagramEditor.PreventModifications
{
    [TypeGuid("{20ac289b-a60c-4986-bc95-df9afb90526e}")]
    public class MainPrgOverridePreventModification : IOverridePreventModification
    {
        public bool IsMatch(IMetaObjectStub stub)
        {
            if (null == stub)
            {
                return false;
            }

            return ProjectProgramming.IsMainPrg(stub);
        }

        public ModificationOption Override(ModificationOption original)
        {
            if (!ConfigurationOptions.UnlockMainPrg.Value)
            {
                // If unlocking is not enabled, keep it locked
                return ModificationOption.Locked;
            }
            // Clears just the Protected bit and keeps every other flag of the incoming option, so
            // a Hidden or Locked bit that was already set stays set.
            return original & ~ModificationOption.Protected;
        }
    }
}
