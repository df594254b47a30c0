namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>One value of an enumeration property: its name and the id of its display text.</summary>
    public interface IEnumValue
    {
        string ValueName { get; }

        string DisplayTextId { get; }
    }

    /// <summary>A value whose visibility a checker decides by the value of its attribute.</summary>
    public interface IEnumValue2 : IEnumValue
    {
        string VisibilityAttributeValue { get; }
    }
}
