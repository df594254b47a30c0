/*
 * Turns the configured program groups into the list of programs to create, each with one IEC
 * language, using the POU entries in the wizard XML. Resolution runs once, on first access to
 * Programs or MainProgramName, and the result is reused. Programs are listed depth first, each
 * followed by its resolved children, group by group. The list is never empty: if nothing resolves,
 * a single PLC_PRG in ST is used, so the first entry can serve as the main program name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CdsObjectsHelper.Pous;

using CommunityToolkit.Diagnostics;

using TargetWizard.Programs.Services;

namespace TargetWizard.Programs
{
    class ResolvedPrograms : IResolvedPrograms
    {
        private readonly Lazy<List<ResolvedProgram>> lazyPrograms;
        private readonly IResolveProgramGroups resolveProgramGroups;
        private readonly ITargetWizardXmlProvider xmlProvider;

        public ResolvedPrograms(IResolveProgramGroups resolveProgramGroups, ITargetWizardXmlProvider xmlProvider)
        {
            Guard.IsNotNull(resolveProgramGroups);
            Guard.IsNotNull(xmlProvider);

            this.resolveProgramGroups = resolveProgramGroups;
            this.xmlProvider = xmlProvider;

            // Lazy with a factory defaults to thread-safe single execution; an exception from that
            // run is cached and rethrown on later access.
            lazyPrograms = new Lazy<List<ResolvedProgram>>(this.CreateResolvedPrograms);
        }


        public string MainProgramName => Programs[0].Name;

        public IList<ResolvedProgram> Programs => lazyPrograms.Value;

        private List<ResolvedProgram> CreateResolvedPrograms()
        {
            var programGroups = resolveProgramGroups.Execute();
            var programs = CreateResolvedPrograms(programGroups).ToList();
            // Reached when there are no groups or when every program is optional and has no
            // matching POU.
            if (programs.Count == 0)
            {
                // add default call-able program
                programs.Add(new ResolvedProgram("PLC_PRG", IecLanguage.ST));
            }
            return programs;
        }

        private IecLanguage GetIecLanguage(IProgram program, IecLanguage iecLanguage)
        {
            // Example: a program allowing CFC and FBD whose POU is in ST resolves to CFC, the
            // first allowed language; with no allowed languages at all, ST is used whatever the
            // POU says.
            if (program.IecLanguages.Count == 0)
                return IecLanguage.ST;
            else if (program.IecLanguages.Contains(iecLanguage))
                return iecLanguage;
            else
                return program.IecLanguages.First();
        }

        private IEnumerable<ResolvedProgram> CreateResolvedPrograms(IEnumerable<IProgramGroup> programGroups)
        {
            return from programGroup in programGroups
                   from program in CreateResolvedPrograms(programGroup)
                   select program;
        }

        private IEnumerable<ResolvedProgram> CreateResolvedPrograms(IProgramGroup programGroup)
        {
            return from program in programGroup.Programs
                   from resolvedProgram in CreateResolvedPrograms(program)
                   select resolvedProgram;
        }

        private IEnumerable<ResolvedProgram> CreateResolvedPrograms(IProgram program)
        {
            string programName = program.Name;
            string xPath = $"Programming/Pou[@Name='{programName}']/@Language";
            // The XPath selects the Language attribute of the POU whose Name equals the program
            // name, relative to the node the provider evaluates against.
            bool hasMatchingPouForThisRun = xmlProvider.TryGetEnumAttribute(xPath, out IecLanguage pouLanguage);

            // An optional program without a POU is dropped together with all its children; a
            // required one falls back to ST and is still checked against its allowed languages.
            if (program.IsOptional && !hasMatchingPouForThisRun)
            {
                // skip
                return Enumerable.Empty<ResolvedProgram>();
            }
            else if (!hasMatchingPouForThisRun)
            {
                // default to st
                pouLanguage = IecLanguage.ST;
            }

            IecLanguage iecLanguage = GetIecLanguage(program, pouLanguage);

            var resolvedTopLevelProgram = new ResolvedProgram(programName, iecLanguage);
            var resolvedChildPrograms = (from childProgram in program.ChildrenPrograms
                                         from resolvedChildProgram in CreateResolvedPrograms(childProgram)
                                         select resolvedChildProgram).ToArray();

            return Enumerable.Empty<ResolvedProgram>().Append(resolvedTopLevelProgram).Concat(resolvedChildPrograms);
        }

    }
}
