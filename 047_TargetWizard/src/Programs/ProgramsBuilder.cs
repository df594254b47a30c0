/*
 * Collects group builders and turns them into finished program groups. AddGroup registers a
 * builder by description. AddMainGroup does the same under the localized main-group description;
 * its overload with a program name also adds that program as non-optional and remembers the first
 * such builder. GetGroups builds every group, puts the main group first and merges groups that
 * share a description into one.
 */
using System.Collections.Generic;
using System.Linq;

using CdsObjectsHelper.Pous;

using CommunityToolkit.Diagnostics;

using NetExtensions;

using TargetWizard.Messages;

namespace TargetWizard.Programs
{
    class ProgramsBuilder : IProgramsBuilder
    {
        private readonly IProgramsFactory factory;
        private readonly List<IProgramGroupBuilder> groupBuilders;
        /// <summary>
        /// Set only by the first AddMainGroup call that names a main program; the parameterless
        /// overload leaves it unchanged.
        /// </summary>
        private IProgramGroupBuilder firstMainGroupBuilder;


        public ProgramsBuilder(IProgramsFactory factory)
        {
            Guard.IsNotNull(factory);

            this.factory = factory;
            groupBuilders = new List<IProgramGroupBuilder>();
        }


        /// <summary>
        /// Counts builders, not resulting groups: builders with equal descriptions are merged by
        /// GetGroups, so it can yield fewer groups than this.
        /// </summary>
        public int GroupsCount => groupBuilders.Count;



        public IProgramGroupBuilder AddGroup(string description, string information = "")
        {
            Guard.IsNotNullOrWhiteSpace(description);
            
            var programGroup = factory.CreateProgramGroupBuilder(description, information);
            groupBuilders.Add(programGroup);
            return programGroup;
        }

        public IProgramGroupBuilder AddMainGroup(string mainProgramName, IEnumerable<IecLanguage> iecLanguages)
        {
            IProgramGroupBuilder mainGroup = AddMainGroup().AddProgram(mainProgramName, false, iecLanguages);
            firstMainGroupBuilder = firstMainGroupBuilder ?? mainGroup;
            return mainGroup;
        }

        public IProgramGroupBuilder AddMainGroup()
        {
            return AddGroup(Strings.GetPouGroups_MainGroup, Strings.GetPouGroups_MainGroupInfo);
        }


        /// <summary>
        /// Being an iterator, nothing is built until enumeration, and each enumeration calls
        /// CreateGroup on every builder again.
        /// </summary>
        public IEnumerable<IProgramGroup> GetGroups()
        {
            if (groupBuilders.Count == 0)
                yield break;

            // the first group serves as main group if no main group was added
            var mainGroupBuilder = firstMainGroupBuilder ?? groupBuilders.First();

            // Prepend moves the main builder to the front; Distinct then drops its second
            // occurrence, which for the shown ProgramGroupBuilder is compared by reference.
            // GroupBy keeps keys in order of first appearance.
            var groupsByDescription = groupBuilders
                .Prepend(mainGroupBuilder)
                .Distinct()
                .Select(b => b.CreateGroup())
                .GroupBy(g => g.Description)
                .ToDictionary(g => g.Key, g => g.ToList());

            foreach (var groupByDescription in groupsByDescription)
            {
                var groupDescription = groupByDescription.Key;
                var sameDescriptionGroups = groupByDescription.Value;
                if (sameDescriptionGroups.Count == 1)
                {
                    yield return sameDescriptionGroups[0];
                }
                else
                {
                    // Example: two AddMainGroup calls for PLC_PRG and Motion give two groups with
                    // the main-group description; they merge into one group whose programs are
                    // PLC_PRG then Motion, carrying the first group's information.
                    var allPrograms = sameDescriptionGroups.SelectMany(g => g.Programs).ToArray();
                    var groupInformation = sameDescriptionGroups.FirstOrDefault().Information;
                    IProgramGroup mergedGroup = factory.CreateProgramGroup(groupDescription, allPrograms, groupInformation);
                    yield return mergedGroup;
                }
            }
        }
    }
}
