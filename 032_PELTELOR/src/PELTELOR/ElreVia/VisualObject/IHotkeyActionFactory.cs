namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>Written from its callers: makes the actions of new hotkeys (the editor's mouse event on an element).</summary>
    public interface IHotkeyActionFactory
    {
        IHotkeyAction CreateMouseAction();
    }
}
