/*
 * Builds the program groups for a target model inside a fresh run scope, taking the programs
 * builder and the model provider from that scope's services.
 */
using System.Collections.Generic;
using System.Linq;

using CdsObjectsHelper.Pous;

using CommunityToolkit.Diagnostics;

using DependencyInjection.Services;

using TargetWizard.TargetModels;

using _3S.ElreVia.Core.Components;

namespace TargetWizard.Programs.Services
{
    [TypeGuid("{74965DAB-82CA-4DAF-A930-D0C0CEA56441}")]
    class GetProgramGroups : IGetProgramGroups
    {
        private readonly IRunScope runScope;

        public GetProgramGroups()
            : this(AP.Deps.RunScope)
        { }

        public GetProgramGroups(IRunScope runScope)
        {
            Guard.IsNotNull(runScope);

            this.runScope = runScope;
        }

        public IList<IProgramGroup> Execute(ITargetModel targetModel)
        {
            return runScope.Execute((services) =>
            {
                var programsBuilder = services.GetService<IResolveProgramsBuilder>();
                var modelProvider = services.GetService<ITargetWizardModelProvider>();

                var deviceIdentification = targetModel.DeviceIdentification;
                // The model provider is given the target model before the builder runs; both are
                // resolved from the same scope.
                modelProvider.TargetModel = targetModel;
                // ToList forces the GetGroups iterator to run inside the lambda, before
                // runScope.Execute returns.
                return programsBuilder.Execute(deviceIdentification).GetGroups().ToList();
            });
        }

    }
}
