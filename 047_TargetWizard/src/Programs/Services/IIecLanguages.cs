using System.Collections.Generic;
using CdsObjectsHelper.Pous;

namespace TargetWizard.Programs.Services
{
    public interface IIecLanguages
    {
        IList<IecLanguage> LanguagesToStartPous { get; }

        IList<IecLanguage> LanguagesToCyclicPous { get; }

        IList<IecLanguage> StLanguages { get; }
    }
}
