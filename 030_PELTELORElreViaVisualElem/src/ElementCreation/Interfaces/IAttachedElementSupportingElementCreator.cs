namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element that works on another element, named by its instance.</summary>
    public interface IAttachedElementSupportingElementCreator
    {
        string AttachedElementInstanceName { get; set; }
    }
}
