/*
 * Collects top-level programs and child programs for one group, then builds the group through the
 * shared factory. AddProgram and AddChildProgram may be called in any order, because children are
 * kept in a dictionary keyed by parent name and only attached when CreateGroup runs. Each
 * top-level program that has children is recreated with them, since a program cannot be changed
 * after construction.
 */
using System.Collections.Generic;

using CdsObjectsHelper.Pous;

using CommunityToolkit.Diagnostics;

using NetExtensions;

namespace TargetWizard.Programs
{
    class ProgramGroupBuilder : IProgramGroupBuilder
    {
        private readonly IProgramsFactory factory;
        private readonly List<IProgram> programs;
        /// <summary>
        /// Child programs per parent name; children whose parent name is never passed to AddProgram
        /// are kept here but never read, so they do not appear in the group.
        /// </summary>
        private readonly Dictionary<string, List<IProgram>> childrenProgramsByParent;


        public ProgramGroupBuilder(string description, string information, IProgramsFactory programsFactory)
        {
            Guard.IsNotNullOrWhiteSpace(description);
            Guard.IsNotNull(programsFactory);

            Description = description;
            Information = information;
            this.factory = programsFactory;

            this.programs = new List<IProgram>();
            this.childrenProgramsByParent = new Dictionary<string, List<IProgram>>();
        }


        public string Description { get; }

        public string Information { get; }


        public IProgramGroupBuilder AddChildProgram(string parentProgramName, string childProgramName, bool isOptional, IEnumerable<IecLanguage> iecLanguages)
        {
            IProgram childProgram = factory.CreateProgram(childProgramName, isOptional, iecLanguages);
            childrenProgramsByParent.GetValueOrNew(parentProgramName).Add(childProgram);
            return this;
        }

        public IProgramGroupBuilder AddProgram(string programName, bool isOptional, IEnumerable<IecLanguage> iecLanguages)
        {
            IProgram program = factory.CreateProgram(programName, isOptional, iecLanguages);
            programs.Add(program);
            // CreatePrograms reads this entry with the dictionary indexer, which throws
            // KeyNotFoundException when a key is absent.
            childrenProgramsByParent.GetValueOrNew(programName);
            return this;
        }

        public IProgramGroup CreateGroup()
        {
            var programs = CreatePrograms();
            return factory.CreateProgramGroup(Description, programs, Information);
        }

        IEnumerable<IProgram> CreatePrograms()
        {
            foreach (IProgram program in programs)
            {
                // Two top-level programs with the same name share one entry and so receive the
                // same children. Children are attached one level deep only: a child is created
                // without children of its own.
                var children = childrenProgramsByParent[program.Name];
                if (children.Count > 0)
                {
                    yield return factory.CreateProgram(program.Name, program.IsOptional, program.IecLanguages, children);
                }
                else
                    yield return program;
            }
        }

    }
}
