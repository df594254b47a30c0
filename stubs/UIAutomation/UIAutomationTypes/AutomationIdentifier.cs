// Stand-in for the framework's UI Automation types: a property, pattern or control type, by its number.
namespace System.Windows.Automation
{
    public class AutomationIdentifier
    {
        internal AutomationIdentifier(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }
}
