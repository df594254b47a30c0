// Stand-in for the framework's UI Automation types: a control pattern, by its number.
namespace System.Windows.Automation
{
    public class AutomationPattern : AutomationIdentifier
    {
        internal AutomationPattern(int id)
            : base(id)
        {
        }
    }
}
