// Stand-in for the framework's UI Automation provider library: an element that is part of a tree of elements
// (fragment) inside one window.
namespace System.Windows.Automation.Provider
{
    public interface IRawElementProviderFragment : IRawElementProviderSimple
    {
        IRawElementProviderFragment Navigate(NavigateDirection direction);

        int[] GetRuntimeId();

        Rect BoundingRectangle { get; }

        IRawElementProviderSimple[] GetEmbeddedFragmentRoots();

        void SetFocus();

        IRawElementProviderFragmentRoot FragmentRoot { get; }
    }
}
