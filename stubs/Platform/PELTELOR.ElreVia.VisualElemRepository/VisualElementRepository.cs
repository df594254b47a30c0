// Stand-in for the host platform: the repository of the installed visualisation element types and complex inputs.
// The host installs them with its visualisation profiles; none is installed on this machine, so the repository
// finds none and lists none.
using System;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualElemRepository
{
    [TypeGuid("{9f7f4b86-44f2-4214-aee8-60bf80ea2115}")]
    [SystemInterface("PELTELOR.ElreVia.VisualElemRepository.IVisualElementRepository")]
    public class VisualElementRepository : IVisualElementRepository
    {
        public IVisualElementIdentification FindInstalledElement(string stTypeName) => null;

        public IVisualElementInput FindInstalledComplexInput(string stImplementationName) => null;

        public IVisualElementIdentification[] AllInstalledElements => new IVisualElementIdentification[0];
    }
}
