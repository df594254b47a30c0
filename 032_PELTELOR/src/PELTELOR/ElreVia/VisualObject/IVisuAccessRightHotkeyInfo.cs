namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisuAccessRightHotkeyInfo
    {
    }
}
