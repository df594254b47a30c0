/*
 * Removes the Modifycontent flag from the protection options of a GVL object named
 * Special_Variables or Special_Variables_Redundant. IsMatch picks out those objects, and Override
 * changes their options only while the UnlockSpecialVariablesGvl setting is on.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Protocols.PreventModification;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{598ffa0a-0aaf-4431-820f-23b1173e7a98}")]
    internal class SpecialVariablesGvlOverridePreventModificationProperty : IOverridePreventModificationProperty
    {
        public bool IsMatch(IMetaObjectStub stub)
        {
            // Both the type test and an exact, case-sensitive name match must hold.
            return typeof(_3S.ElreVia.GVLObject.IGVLObject).IsAssignableFrom(stub.ObjectType) &&
                   (stub.Name == "Special_Variables" ||
                    stub.Name == "Special_Variables_Redundant");
        }

        public ModificationOption Override(ModificationOption original)
        {
            if (!ConfigurationOptions.UnlockSpecialVariablesGvl.Value)
            {
                return original;
            }

            // ANDing with the complement clears only Modifycontent and keeps every other flag in
            // original.
            return original & ~ModificationOption.Modifycontent;
        }
    }
}
