/*
 * Splits a list of required modules into per-rack lists. DistributeModulesForRacks fills one rack
 * at a time by calling DistributeModulesForRack, which asks a fresh set of rules from the factory
 * how many of each entry still fit. Whatever does not fit, including the leftover part of a split
 * entry, becomes the input for the next rack. Every rack after the first gets the context's
 * expansion power supply placed ahead of its modules. The context's bus expansion module is
 * appended to a rack when it has a nonzero slot size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Diagnostics;
using NetExtensions;
using Evsatro.DiagramEditor.Wizard.Hardware.Contexts;
using Evsatro.DiagramEditor.Wizard.Hardware.Rules;

namespace Evsatro.DiagramEditor.Wizard.Hardware
{
    internal class ModuleDistributor : IModuleDistributor
    {
        private readonly IDistributeRulesFactory rulesFactory;

        public ModuleDistributor()
            : this(new DistributeRulesFactory())
        {
        }

        /// <summary>
        /// The parameterless constructor uses this with a new DistributeRulesFactory; tests or
        /// callers can pass their own factory here.
        /// </summary>
        public ModuleDistributor(IDistributeRulesFactory rulesFactory)
        {
            Guard.IsNotNull(rulesFactory, nameof(rulesFactory));

            this.rulesFactory = rulesFactory;
        }

        /// <inheritdoc />
        public IList<IList<IRequiredModule>> DistributeModulesForRacks(IDistributeContext context, IList<IRequiredModule> requiredModules)
        {
            Guard.IsNotNull(context, nameof(context));
            Guard.IsNotNull(requiredModules, nameof(requiredModules));

            if (requiredModules.Count == 0)
            {
                return Array.Empty<IList<IRequiredModule>>();
            }

            var result = new List<IList<IRequiredModule>>();
            var busExpansion = context.BusExpansionModule;
            var powerExpansion = context.PowerSupplyModuleForExpansion;

            var remainingModules = requiredModules;
            while (remainingModules.Count > 0)
            {
                IEnumerable<IRequiredModule> moduleSequence = remainingModules;

                // The first rack gets no prepended power supply. Each later rack starts with
                // powerExpansion, so the count of entries it must place rises from 1 to 2.
                var hasPowerSupplyModule = result.Count > 0;
                var powerSupplyModuleSize = 1;
                if (hasPowerSupplyModule)
                {
                    moduleSequence = moduleSequence.Prepend(powerExpansion);
                    ++powerSupplyModuleSize;
                }

                var distibutedModules = DistributeModulesForRack(context, moduleSequence, out var remainingmoduleSequence);
                // A rack counts as usable only if it places something beyond its power supply.
                // Rack 1 needs at least one entry; later racks need at least two, so a rack
                // holding only the power supply ends the loop. When the loop ends this way, the
                // modules still remaining are not in the returned lists.
                var hasEnoughSpace = distibutedModules.Count >= powerSupplyModuleSize;
                if (!hasEnoughSpace)
                {
                    break;
                }

                if (busExpansion.TotalSlotsSize > 0)
                {
                    // Added after the rules for this rack have run, so it is not part of their
                    // checks; it is appended to every rack list, the last one included.
                    distibutedModules.Add(busExpansion);
                }

                // Example: input [A×5, B×2] where the rules allow 3 of A. Rack 1 is [A×3] and the
                // remainder is [A×2, B×2]. Rack 2 then processes [power supply, A×2, B×2].
                remainingModules = remainingmoduleSequence;
                result.Add(distibutedModules);
            }

            return result;
        }

        /// <summary>
        /// The input sequence is enumerated twice, once by the foreach and once by Skip. It must
        /// therefore yield the same items in the same order both times, which holds for a list or a
        /// Prepend over a list.
        /// </summary>
        internal IList<IRequiredModule> DistributeModulesForRack(IDistributeContext context, IEnumerable<IRequiredModule> requiredModules, out IList<IRequiredModule> requiredModulesRemaining)
        {
            Guard.IsNotNull(context, nameof(context));
            Guard.IsNotNull(requiredModules, nameof(requiredModules));

            var distributedModules = new List<IRequiredModule>();
            IRequiredModule dirtyModule = null;
            // Rules are created anew on each call, so capacity used up in one rack never carries
            // into the next.
            var rules = rulesFactory.Create(context);

            int distributedModulesCount = 0;
            foreach (var inputReqModules in requiredModules)
            {
                // The count includes the entry that stops the loop. Skip then drops it from the
                // tail, and its unplaced part is added back separately as dirtyModule.
                ++distributedModulesCount;
                var reqModule = inputReqModules;
                var maxModuleCount = GetMaximumModuleCount(rules, reqModule);
                if (maxModuleCount == 0)
                {
                    // An entry none of which fits is not split. It goes back whole at the head of
                    // the remainder, and no later entries are tried for this rack.
                    dirtyModule = reqModule;
                    break;
                }

                // The first element of Split's result is placed here; the second is carried to the
                // next rack, and the loop stops once it is added.
                if (maxModuleCount < reqModule.Count)
                {
                    (reqModule, dirtyModule) = reqModule.Split(maxModuleCount);
                }

                if (!Update(rules, reqModule))
                {
                    // A failed update places nothing of this entry; it goes back whole as the
                    // remainder.
                    dirtyModule = inputReqModules;
                    break;
                }

                distributedModules.Add(reqModule);
                if (dirtyModule != null)
                {
                    break;
                }
            }

            requiredModulesRemaining = new List<IRequiredModule>();
            if (dirtyModule != null)
            {
                // The leftover part goes first so the next rack resumes with the same entry before
                // the untouched ones.
                requiredModulesRemaining.Add(dirtyModule);
            }

            requiredModulesRemaining.AddRange(requiredModules.Skip(distributedModulesCount));

            return distributedModules;
        }

        private int GetMaximumModuleCount(IDistributeRule[] rules, IRequiredModule requiredModule)
        {
            // The tightest rule decides. The rules array must not be empty, because Enumerable.Min
            // throws on an empty sequence.
            return rules.Select(r => r.GetMaximumModuleCount(requiredModule)).Min();
        }

        private bool Update(IDistributeRule[] rules, IRequiredModule requiredModule)
        {
            var result = true;
            foreach (var rule in rules)
            {
                // &= rather than && so every rule's Update runs, even after one has returned
                // false.
                result &= rule.Update(requiredModule);
            }

            return result;
        }
    }
}
