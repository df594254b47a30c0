using System.Collections.Generic;
using CdsObjectsHelper.Pous;

namespace TargetWizard.Programs
{
    public interface IProgramsBuilder
    {
        int GroupsCount { get; }

        IProgramGroupBuilder AddGroup(string description, string information = "");

        IProgramGroupBuilder AddMainGroup(string mainProgramName, IEnumerable<IecLanguage> iecLanguages);

        IProgramGroupBuilder AddMainGroup();

        IEnumerable<IProgramGroup> GetGroups();
    }
}
