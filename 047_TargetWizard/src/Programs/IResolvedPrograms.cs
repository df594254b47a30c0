using System.Collections.Generic;

namespace TargetWizard.Programs
{
    /// <summary>
    /// The programs the wizard XML asks for, the first one being the main program.
    /// </summary>
    public interface IResolvedPrograms
    {
        string MainProgramName { get; }

        IList<ResolvedProgram> Programs { get; }
    }
}
