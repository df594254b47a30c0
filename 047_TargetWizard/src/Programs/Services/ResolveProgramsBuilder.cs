/*
 * Fills a new programs builder for a target device. Each initializer adds to the same builder in
 * list order, and a default main group is added when none of them added a group.
 */
using CdsObjectsHelper.Pous;
using CommunityToolkit.Diagnostics;
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;

namespace TargetWizard.Programs.Services
{
    internal class ResolveProgramsBuilder : IResolveProgramsBuilder
    {
        private readonly IIecLanguages iecLanguages;
        private readonly IReadOnlyList<IProgramsInitializer> programsInitializers;
        private readonly IProgramsFactory factory;

        public ResolveProgramsBuilder(IIecLanguages iecLanguages, IProgramsFactory factory, IReadOnlyList<IProgramsInitializer> programsInitializers)
        {
            Guard.IsNotNull(iecLanguages);
            Guard.IsNotNull(factory);
            Guard.IsNotNull(programsInitializers);

            this.iecLanguages = iecLanguages;
            this.factory = factory;
            this.programsInitializers = programsInitializers;
        }

        public IProgramsBuilder Execute(IDeviceIdentification targetIdentification)
        {
            var builder = factory.CreateProgramsBuilder();

            // A null identification returns the builder at once, skipping both the initializers
            // and the default group.
            if (targetIdentification == null)
            {
                return builder;
            }

            foreach (var initializer in programsInitializers)
            {
                initializer.Initialize(targetIdentification, builder);
            }

            // Example: if no initializer adds a group, GroupsCount is still 0 here, and a main
            // group "PLC_PRG" is added with the languages allowed for cyclic POUs.
            if (builder.GroupsCount == 0)
            {
                var languages = iecLanguages.LanguagesToCyclicPous;
                builder.AddMainGroup("PLC_PRG", languages);
            }

            return builder;
        }
    }
}
