/*
 * Removes the Modifycontent flag from the protection options of a POU object named
 * SpecialVariablesPrg or SpecialVariablesRedundantPrg. IsMatch picks out those objects, and
 * Override changes their options only while ShowAndUnlockSpecialVariablesPrg is on.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Protocols.PreventModification;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{eede0653-8dfc-4e07-ba4d-d5c9c9aefc53}")]
    internal class SpecialVariablesPrgOverridePreventModificationProperty : IOverridePreventModificationProperty
    {
        public bool IsMatch(IMetaObjectStub stub)
        {
            // The names are compared exactly, so different casing does not match.
            return typeof(_3S.ElreVia.POUObject.IPOUObject).IsAssignableFrom(stub.ObjectType) &&
                   (stub.Name == "SpecialVariablesPrg" ||
                    stub.Name == "SpecialVariablesRedundantPrg");
        }

        public ModificationOption Override(ModificationOption original)
        {
            if (!ConfigurationOptions.ShowAndUnlockSpecialVariablesPrg.Value)
            {
                return original;
            }

            // Every flag other than Modifycontent passes through unchanged.
            return original & ~ModificationOption.Modifycontent;
        }
    }
}
