// Stand-in for the framework's UI Automation provider library: what kind of provider an element's is.
namespace System.Windows.Automation.Provider
{
    [Flags]
    public enum ProviderOptions
    {
        ServerSideProvider = 2
    }
}
