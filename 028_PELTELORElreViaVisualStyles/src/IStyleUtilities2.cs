namespace PELTELOR.ElreVia.VisualStyles
{
    public interface IStyleUtilities2
    {
    }
}
