/*
 * Runs every NextoSystem program initializer, in list order, against the same target and builder.
 * Each initializer decides for itself whether the target applies.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using TargetWizard.Programs;

namespace Evsatro.DiagramEditor.Wizard.Programs
{
    internal class ProgramsInitializerForNexto : IProgramsInitializer
    {
        private readonly IReadOnlyList<INextoSystemProgramsInitializer> programInitializers;

        public ProgramsInitializerForNexto(IReadOnlyList<INextoSystemProgramsInitializer> programInitializers)
        {
            Guard.IsNotNull(programInitializers, nameof(programInitializers));

            this.programInitializers = programInitializers;
        }

        public void Initialize(IDeviceIdentification targetIdentification, IProgramsBuilder builder)
        {
            // An empty list leaves the builder untouched.
            foreach (var programInitializer in programInitializers)
            {
                programInitializer.Initialize(targetIdentification, builder);
            }
        }
    }
}
