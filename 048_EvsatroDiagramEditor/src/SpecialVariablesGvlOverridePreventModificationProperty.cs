using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Protocols.PreventModification;
using Evsatro.DiagramEditor.Specials.SpecialVariables;
using Evsatro.Utilities;

// ReSharper disable once CheckNamespace
namespace Evsatro.DiagramEditor
{
    /// <summary>Overrides Prevent Modification variable for Special Variables GVL.</summary>
    /// <remarks>This is a legacy code and is kept only to allow opening projects with old protocol.</remarks>
    [TypeGuid("{598ffa0a-0aaf-4431-820f-23b1173e7a98}")]
    [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
    internal class SpecialVariablesGvlOverridePreventModificationProperty : IOverridePreventModificationProperty
    {
        /// <inheritdoc />
        public bool IsMatch(IMetaObjectStub stub)
        {
            // Applies only to the Special Variables GVL; every other object keeps its normal
            // protection.
            return SpecialVariablesGvl.IsSpecialVarsGvl(stub);
        }

        /// <inheritdoc />
        public ModificationOption Override(ModificationOption original)
        {
            // While the option is off the GVL is forced fully protected, whatever the original
            // flags were.
            if (!ConfigurationOptions.UnlockSpecialVariablesGvl.Value)
            {
                return ModificationOption.ModificationProtected | ModificationOption.AnyModificationProtected;
            }

            //Prevent that property "Move down the PLC logic objects to the Library section"
            //is forcbily checked when ever Properties dialog of GVLs is opened. This will
            //help to also enable move up/move down command buttons on SpecialVariables GVL's context menu.
            return original & ~ModificationOption.ModificationProtected;
        }
    }
}
