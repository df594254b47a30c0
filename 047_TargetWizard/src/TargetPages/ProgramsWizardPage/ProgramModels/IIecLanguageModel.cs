/*
 * Language choice for the programs page; Language may be null, and entries support equality.
 */
using System;
using CdsObjectsHelper.Pous;

namespace TargetWizard.TargetPages.ProgramsWizardPage.ProgramModels
{
    public interface IIecLanguageModel : IEquatable<IIecLanguageModel>
    {
        IecLanguage? Language { get; }
        string DisplayName { get; }
    }
}
