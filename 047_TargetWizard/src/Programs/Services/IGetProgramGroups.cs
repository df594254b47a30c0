using System.Collections.Generic;
using TargetWizard.TargetModels;

namespace TargetWizard.Programs.Services
{
    public interface IGetProgramGroups
    {
        IList<IProgramGroup> Execute(ITargetModel targetModel);
    }
}
