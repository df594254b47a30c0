namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Makes the creators of visual elements: one that copies an element (the multiplier), one for
    /// an element type by its IEC type name (the trend wizard).
    /// </summary>
    public interface IVisualElemCreatorFactory
    {
        /// <summary>A creator of copies of the element; ArgumentException for an element it cannot copy.</summary>
        IVisualElemCreator CreateInstance(IVisualElem template);

        /// <summary>A creator of new elements of the IEC type; ArgumentException for a type it does not know.</summary>
        IVisualElemCreator CreateInstance(string stIecTypeName);
    }
}
