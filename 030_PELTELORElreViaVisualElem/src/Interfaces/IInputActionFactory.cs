namespace PELTELOR.ElreVia.VisualElem
{
    public interface IInputActionFactory
    {
    }
}
