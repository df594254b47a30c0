// Stand-in for the framework's UI Automation types: the selection pattern (the number UI Automation gives it).
namespace System.Windows.Automation
{
    public static class SelectionPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10001);
    }
}
