namespace PELTELOR.ElreVia.VisualPaintCommands
{
    public interface ICommandReaderUtility
    {
    }
}
