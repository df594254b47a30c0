/*
 * Produces the entries listed on the target selection page. Every initializer is run against a
 * builder that wraps one list of target models. Each collected model then becomes a TargetEntry.
 * Its information text comes from the target info factory or, when that is blank, from the model's
 * description with each ", " turned into a line break.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using CommunityToolkit.Diagnostics;
using TargetWizard.TargetModels;
using TargetWizard.TargetPages.SelectTargetPage.TargetEntries;

namespace TargetWizard.TargetPages.SelectTargetPage.Factories
{
    [TypeGuid("{B578692A-DCFA-4A97-B84D-60B64EF2BC39}")]
    internal class TargetWizardEntriesFactory : ITargetWizardEntriesFactory
    {
        private readonly ITargetInfoFactory targetInfoFactory;
        /// <summary>
        /// Called on every Create, so the initializers are fetched again each time.
        /// </summary>
        private readonly Func<IEnumerable<ITargetWizardModelsInitializer>> getInitializers;
        
        public TargetWizardEntriesFactory()
            : this(AP.Deps.TargetInfoFactory,
                  AP.Deps.TryCreateTargetWizardModelsInitializers)
        {
        }

        public TargetWizardEntriesFactory(ITargetInfoFactory targetInfoFactory, Func<IEnumerable<ITargetWizardModelsInitializer>> getInitializers)
        {
            Guard.IsNotNull(targetInfoFactory, nameof(targetInfoFactory));
            Guard.IsNotNull(getInitializers, nameof(getInitializers));

            this.targetInfoFactory = targetInfoFactory;
            this.getInitializers = getInitializers;
        }

        /// <inheritdoc/>
        public IEnumerable<ITargetEntry> Create()
        {
            // This list is handed only to the builder, so any entries returned must have been
            // added to it through the builder.
            var models = new List<ITargetModel>();
            var builder = new TargetWizardModelsBuilder(models);

            foreach (var initializer in getInitializers())
            {
                initializer.Initialize(builder);
            }

            // Select is deferred. The info factory runs when the result is enumerated, and again
            // on each enumeration.
            return models.Select(ConvertToTargetEntry);
        }

        private ITargetEntry ConvertToTargetEntry(ITargetModel targetModel)
        {
            var information = BuildInformation(targetModel);
            return new TargetEntry(targetModel, information);
        }

        private string BuildInformation(ITargetModel targetModel)
        {
            var information = targetInfoFactory.Create(targetModel.DeviceIdentification);
            // A whitespace-only result also falls back. A description of "2x CAN, 1x USB" becomes
            // two lines.
            return !string.IsNullOrWhiteSpace(information) ? information : targetModel.Description.Replace(", ", Environment.NewLine);
        }
    }
}
