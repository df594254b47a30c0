using _3S.ElreVia.Core.Device;

namespace TargetWizard.Programs
{
    /// <summary>
    /// A plug-in's program groups for a target.
    /// </summary>
    public interface IProgramsInitializer
    {
        void Initialize(IDeviceIdentification targetIdentification, IProgramsBuilder builder);
    }
}
