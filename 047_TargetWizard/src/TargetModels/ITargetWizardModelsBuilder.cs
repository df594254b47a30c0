using _3S.ElreVia.Core.Device;

namespace TargetWizard.TargetModels
{
    public interface ITargetWizardModelsBuilder
    {
        void AddModel(string name, string shortName, string detailedName, IDeviceIdentification deviceIdentification, string description, string category, string unavailableReason, string series, object[] options);
    }
}
