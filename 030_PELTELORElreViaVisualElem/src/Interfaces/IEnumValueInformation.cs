namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The values an enumeration property of an element offers, and the library its texts are localized in.</summary>
    public interface IEnumValueInformation
    {
        IEnumValue[] EnumValues { get; }

        string LibraryId { get; }
    }

    /// <summary>An enumeration whose values a checker may hide; the checker's type GUID as text.</summary>
    public interface IEnumValueInformation2 : IEnumValueInformation
    {
        string DynamicEnumMemberVisibilityCheckerTypeGuid { get; }
    }
}
