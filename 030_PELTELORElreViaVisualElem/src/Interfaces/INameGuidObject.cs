namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>An element's reference to an object of the project: its name and its object GUID.</summary>
    public interface INameGuidObject
    {
        string Name { get; set; }

        System.Guid Guid { get; set; }
    }
}
