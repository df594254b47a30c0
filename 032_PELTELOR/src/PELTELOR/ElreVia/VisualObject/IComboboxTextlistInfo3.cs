namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A combo box's text list that may hold the texts of a text list enumeration (written from its callers).</summary>
    public interface IComboboxTextlistInfo3 : IComboboxTextlistInfo2
    {
        bool BelongsToTextListEnumeration { get; }
    }
}
