// Stand-in for the framework's UI Automation types: a kind of control, by its number.
namespace System.Windows.Automation
{
    public class ControlType : AutomationIdentifier
    {
        internal ControlType(int id)
            : base(id)
        {
        }

        public static readonly ControlType Custom = new ControlType(50025);
    }
}
