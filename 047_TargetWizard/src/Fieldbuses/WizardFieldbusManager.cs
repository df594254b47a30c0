/*
 * Picks the fieldbus description for a target model by asking the providers in turn; the first
 * provider whose Match accepts the model supplies the result.
 */
using System.Collections.Generic;
using System.Linq;
using TargetWizard.TargetModels;
using _3S.ElreVia.Core.Components;

namespace TargetWizard.Fieldbuses
{
    [TypeGuid("{7E6D5C4B-3A2F-41E0-9D8C-1B2A3F4E5D6C}")]
    public class WizardFieldbusManager : IWizardFieldbusManager
    {
        private readonly IEnumerable<IWizardFieldbusProvider> providers;

        public WizardFieldbusManager()
            : this(AP.Deps.TryCreateWizardFieldbusProviders())
        {
        }

        public WizardFieldbusManager(IEnumerable<IWizardFieldbusProvider> providers)
        {
            // A null provider list is treated as empty, and CreateFieldbus then returns null for
            // every model.
            this.providers = providers ?? Enumerable.Empty<IWizardFieldbusProvider>();
        }

        public IWizardFieldbus? CreateFieldbus(ITargetModel targetModel)
        {
            if (targetModel == null)
            {
                return null;
            }

            // Provider order settles overlaps: a later provider that would also match is never
            // asked.
            var provider = this.providers.FirstOrDefault(p => p.Match(targetModel));
            return provider?.GetFieldbus(targetModel);
        }
    }
}
