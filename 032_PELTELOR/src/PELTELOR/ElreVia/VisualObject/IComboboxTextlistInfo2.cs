namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A combo box's text list that may stand in a library: the id of its project, empty for the primary project.</summary>
    public interface IComboboxTextlistInfo2 : IComboboxTextlistInfo
    {
        string ProjectId { get; }
    }
}
