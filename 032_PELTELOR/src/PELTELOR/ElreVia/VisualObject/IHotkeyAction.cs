namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Written from its callers: what a configured hotkey does (a standard input action or a mouse
    /// event on its element); a new hotkey made from another one takes a copy of its action.
    /// </summary>
    public interface IHotkeyAction : System.ICloneable
    {
    }
}
