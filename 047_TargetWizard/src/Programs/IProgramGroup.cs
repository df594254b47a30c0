using System.Collections.Generic;

namespace TargetWizard.Programs
{
    public interface IProgramGroup
    {
        string Description { get; }

        string Information { get; }

        IList<IProgram> Programs { get; }
    }
}
