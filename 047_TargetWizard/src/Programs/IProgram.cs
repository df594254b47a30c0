using System.Collections.Generic;
using CdsObjectsHelper.Pous;

namespace TargetWizard.Programs
{
    public interface IProgram
    {
        string Name { get; }

        bool IsOptional { get; }

        IList<IecLanguage> IecLanguages { get; }

        IList<IProgram> ChildrenPrograms { get; }
    }
}
