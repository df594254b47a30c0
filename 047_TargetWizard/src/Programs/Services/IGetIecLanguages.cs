using System.Collections.Generic;
using CdsObjectsHelper.Pous;

namespace TargetWizard.Programs.Services
{
    public interface IGetIecLanguages
    {
        IList<IecLanguage> Execute();
    }
}
