namespace TargetWizard.Fieldbuses
{
    public interface IWizardFieldbusInterface : IWizardFieldbusDevice
    {
    }
}
