// Stand-in for the framework's UI Automation types: the value pattern (the number UI Automation gives it).
namespace System.Windows.Automation
{
    public static class ValuePatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10002);
    }
}
