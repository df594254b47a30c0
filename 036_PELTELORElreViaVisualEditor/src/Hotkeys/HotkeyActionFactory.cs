using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor.Hotkeys
{
    /// <summary>
    /// Written from its callers: the actions of new hotkeys; a hotkey the editor makes for an
    /// element's key sends the mouse event to the element.
    /// </summary>
    public class HotkeyActionFactory : IHotkeyActionFactory
    {
        public IHotkeyAction CreateMouseAction()
        {
            return new ExecuteMouseInputAction(new ExecuteMouseEventsDummyInputAction());
        }
    }
}
