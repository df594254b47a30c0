/*
 * Page model of a program group: the group, its program models, and an operation that sets one
 * language on every program.
 */
using System.Collections.Generic;
using TargetWizard.Programs;

namespace TargetWizard.TargetPages.ProgramsWizardPage.ProgramModels
{
    public interface IProgramGroupModel
    {
        IProgramGroup ProgramGroup { get; }
        IList<IProgramModel> Programs { get; }
        void ApplyLanguageToAllPrograms(IIecLanguageModel language);
    }
}
