namespace TargetWizard.TargetPages.PageService
{
    public interface IWizardPageValueStoreFactory
    {
        IWizardPageValueStore<TValue> Create<TValue>();
    }
}
