/*
 * Creates a project program for each resolved program. The creators are tried in list order, and
 * when none of them accepts the name and language, the program is added through the plain
 * add-program service instead.
 */
using CommunityToolkit.Diagnostics;
using System.Collections.Generic;
using TargetWizard.Programs;
using TargetWizard.Programs.Services;

namespace TargetWizard.Handlers
{
    internal class CreatePrograms : ITargetWizardHandler
    {
        private readonly IResolvedPrograms resolvedPrograms;
        private readonly IAddProgramToProject addProgram;
        private readonly IReadOnlyList<IProgramsCreator> programsCreators;

        /// <summary>
        /// The order of programsCreators is the priority order: the first creator that returns true
        /// handles the program, and the later ones are not asked.
        /// </summary>
        public CreatePrograms(IResolvedPrograms resolvedPrograms, IAddProgramToProject addProgram, IReadOnlyList<IProgramsCreator> programsCreators)
        {
            Guard.IsNotNull(resolvedPrograms);
            Guard.IsNotNull(addProgram);
            Guard.IsNotNull(programsCreators);

            this.resolvedPrograms = resolvedPrograms;
            this.addProgram = addProgram;
            this.programsCreators = programsCreators;
        }

        public void Execute()
        {
            foreach (var resolvedProgram in resolvedPrograms.Programs)
            {
                var programName = resolvedProgram.Name;
                var programLanguage = resolvedProgram.IecLanguage;

                var created = CreateProgram(programName, programLanguage);
                if (!created)
                {
                    // Runs only when every creator returned false, including when the list is
                    // empty, so each resolved program takes exactly one of the two paths.
                    addProgram.Execute(null, programName, programLanguage);
                }
            }
        }

        private bool CreateProgram(string programName, CdsObjectsHelper.Pous.IecLanguage iecLanguage)
        {
            foreach (var programsCreator in programsCreators)
            {
                if (programsCreator.CreateProgram(programName, iecLanguage))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
