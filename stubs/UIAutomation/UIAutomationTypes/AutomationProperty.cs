// Stand-in for the framework's UI Automation types: an element's property, by its number.
namespace System.Windows.Automation
{
    public class AutomationProperty : AutomationIdentifier
    {
        internal AutomationProperty(int id)
            : base(id)
        {
        }
    }
}
