/*
 * Wraps a program group and builds one program model per program it contains. A language choice
 * can then be pushed to every program of the group with one call.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Diagnostics;
using TargetWizard.Programs;

namespace TargetWizard.TargetPages.ProgramsWizardPage.ProgramModels
{
    internal class ProgramGroupModel : IProgramGroupModel
    {
        public ProgramGroupModel(IProgramGroup programGroup)
        {
            Guard.IsNotNull(programGroup, nameof(programGroup));
            ProgramGroup = programGroup;
            Programs = programGroup
                .Programs?.Select(p => new ProgramModel(p))
                .ToList<IProgramModel>();
            // When the group's Programs is null, the Select never runs and the result is null.
            // This line swaps in an empty list, so Programs is never null right after
            // construction.
            Programs ??= new List<IProgramModel>();
        }

        public IProgramGroup ProgramGroup { get; private set; }
        public IList<IProgramModel> Programs { get; set; }

        public void ApplyLanguageToAllPrograms(IIecLanguageModel? language)
        {
            foreach (var programModel in Programs)
            {
                // A null language is passed on unchanged, and each program decides what that
                // means.
                programModel.ApplyLanguage(language);
            }
        }
    }
}
