namespace TargetWizard.Fieldbuses
{
    public interface IWizardFieldbusSlave : IWizardFieldbusDevice
    {
        int? MaxCount { get; }
    }
}
