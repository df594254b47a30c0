namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator that reads its settings back from an existing element.</summary>
    public interface ICreatorFillingFromElement
    {
        void Fill(GenericVisualElem genericVisualElem);
    }
}
