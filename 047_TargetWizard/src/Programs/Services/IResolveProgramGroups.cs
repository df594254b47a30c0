/*
 * Contract for producing the program groups the wizard offers.
 */
using System.Collections.Generic;

namespace TargetWizard.Programs.Services
{
    public interface IResolveProgramGroups
    {
        IEnumerable<IProgramGroup> Execute();
    }
}
