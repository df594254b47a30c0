// Stand-in for the framework's UI Automation types: the properties of an element (the numbers UI Automation gives
// them).
namespace System.Windows.Automation
{
    public static class AutomationElementIdentifiers
    {
        public static readonly AutomationProperty ControlTypeProperty = new AutomationProperty(30003);
        public static readonly AutomationProperty LocalizedControlTypeProperty = new AutomationProperty(30004);
        public static readonly AutomationProperty NameProperty = new AutomationProperty(30005);
        public static readonly AutomationProperty IsKeyboardFocusableProperty = new AutomationProperty(30009);
        public static readonly AutomationProperty AutomationIdProperty = new AutomationProperty(30011);
        public static readonly AutomationProperty HelpTextProperty = new AutomationProperty(30013);
        public static readonly AutomationProperty IsControlElementProperty = new AutomationProperty(30016);
    }
}
