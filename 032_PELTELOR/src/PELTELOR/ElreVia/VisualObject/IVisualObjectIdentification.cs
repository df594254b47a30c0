namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualObjectIdentification
    {
        /// <summary>The visualisation's object guid.</summary>
        System.Guid ObjectGuid { get; }

        /// <summary>The display name of the library holding the visualisation; empty for one of the project itself.</summary>
        string LibraryDisplayName { get; }
    }
}
