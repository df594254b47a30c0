// Stand-in for the framework's UI Automation provider library: where to go from an element in its tree.
namespace System.Windows.Automation.Provider
{
    public enum NavigateDirection
    {
        Parent = 0,
        NextSibling = 1,
        PreviousSibling = 2,
        FirstChild = 3,
        LastChild = 4
    }
}
