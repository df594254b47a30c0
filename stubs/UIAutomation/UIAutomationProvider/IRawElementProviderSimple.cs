// Stand-in for the framework's UI Automation provider library: the provider of one element of the user interface.
namespace System.Windows.Automation.Provider
{
    public interface IRawElementProviderSimple
    {
        ProviderOptions ProviderOptions { get; }

        object GetPatternProvider(int patternId);

        object GetPropertyValue(int propertyId);

        IRawElementProviderSimple HostRawElementProvider { get; }
    }
}
