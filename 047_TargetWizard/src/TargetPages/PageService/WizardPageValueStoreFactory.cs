/*
 * Creates a new, empty value store for any value type, so each call to Create gets a store of its
 * own.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Components;

#endregion

namespace TargetWizard.TargetPages.PageService
{
    [TypeGuid("{FBA50E03-25F0-453C-833C-EF3D10EE773E}")]
    internal class WizardPageValueStoreFactory
        : IWizardPageValueStoreFactory
    {
        public IWizardPageValueStore<TValue> Create<TValue>()
        {
            return new WizardPageValueStore<TValue>();
        }
    }
}
