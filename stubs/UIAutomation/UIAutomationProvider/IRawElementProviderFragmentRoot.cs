// Stand-in for the framework's UI Automation provider library: the root of a tree of elements (the window's).
namespace System.Windows.Automation.Provider
{
    public interface IRawElementProviderFragmentRoot : IRawElementProviderFragment
    {
        IRawElementProviderFragment ElementProviderFromPoint(double x, double y);

        IRawElementProviderFragment GetFocus();
    }
}
