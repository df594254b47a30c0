namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualObjectIdentification
    {
        /// <summary>The visualization's object.</summary>
        System.Guid ObjectGuid { get; }

        /// <summary>The display name of the library the visualization is in; empty for one of the project itself.</summary>
        string LibraryDisplayName { get; }
    }
}
