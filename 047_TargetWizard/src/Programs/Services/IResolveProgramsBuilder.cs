using _3S.ElreVia.Core.Device;

namespace TargetWizard.Programs.Services
{
    public interface IResolveProgramsBuilder
    {
        IProgramsBuilder Execute(IDeviceIdentification targetIdentification);
    }
}
