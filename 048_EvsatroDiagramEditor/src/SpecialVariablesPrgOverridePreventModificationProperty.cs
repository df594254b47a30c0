using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Protocols.PreventModification;
using Evsatro.DiagramEditor.Specials.SpecialVariables;
using Evsatro.Utilities;

// ReSharper disable once CheckNamespace
namespace Evsatro.DiagramEditor
{
    /// <summary>Overrides Prevent Modification variable for Special Variables POU.</summary>
    /// <remarks>This is a legacy code and is kept only to allow opening projects with old protocol.</remarks>
    [TypeGuid("{eede0653-8dfc-4e07-ba4d-d5c9c9aefc53}")]
    [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
    internal class SpecialVariablesPrgOverridePreventModificationProperty : IOverridePreventModificationProperty
    {
        /// <inheritdoc />
        public bool IsMatch(IMetaObjectStub stub)
        {
            return SpecialVariablesPou.IsSpecialVarsPou(stub);
        }

        /// <inheritdoc />
        public ModificationOption Override(ModificationOption original)
        {
            // Unlike the GVL override, a disabled option leaves the original flags untouched
            // instead of forcing protection.
            if (!ConfigurationOptions.ShowAndUnlockSpecialVariablesPrg.Value)
            {
                return original;
            }
            //Prevent that property "Move down the PLC logic objects to the Library section"
            //is forcbily checked when ever Properties dialog of POUs is opened. This will
            //help to also enable move up/move down command buttons on POUs context menu.
            return original & ~ModificationOption.ModificationProtected;
        }
    }
}
