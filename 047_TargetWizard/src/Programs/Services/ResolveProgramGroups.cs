/*
 * Resolves the program groups for the current PLC: the finder supplies its device identification,
 * which goes to the builder resolver, and the returned builder's groups are the result.
 */
using CommunityToolkit.Diagnostics;
using System.Collections.Generic;
using CdsObjectsHelper.Objects;

namespace TargetWizard.Programs.Services
{
    internal class ResolveProgramGroups : IResolveProgramGroups
    {
        private readonly IFinder finder;
        private readonly IResolveProgramsBuilder resolveProgramsBuilder;

        public ResolveProgramGroups(IFinder finder, IResolveProgramsBuilder resolveProgramsBuilder)
        {
            Guard.IsNotNull(finder);
            Guard.IsNotNull(resolveProgramsBuilder);

            this.finder = finder;
            this.resolveProgramsBuilder = resolveProgramsBuilder;
        }

        public IEnumerable<IProgramGroup> Execute()
        {
            var targetIdentification = this.finder.PlcDeviceIdentification;

            // Nothing is cached here; each call asks the resolver again.
            return this.resolveProgramsBuilder.Execute(targetIdentification).GetGroups();
        }
    }
}
