namespace PELTELOR.ElreVia.VisualPaintCommands
{
    public interface IVisualPaintCommandFactoryEx2
    {
    }
}
