using System.Collections.Generic;
using CdsObjectsHelper.Pous;

namespace TargetWizard.Programs
{
    public interface IProgramGroupBuilder
    {
        string Description { get; }

        string Information { get; }

        IProgramGroupBuilder AddProgram(string programName, bool isOptional, IEnumerable<IecLanguage> iecLanguages);

        IProgramGroupBuilder AddChildProgram(string parentProgramName, string childProgramName, bool isOptional, IEnumerable<IecLanguage> iecLanguages);

        IProgramGroup CreateGroup();
    }
}
